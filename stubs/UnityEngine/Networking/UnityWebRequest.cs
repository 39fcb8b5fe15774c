// Stand-in for Unity's UnityWebRequest, its download handler and async operation (real HTTP through WebTransfer).
using System;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal UnityWebRequest m_Request;
        public byte[] data => m_Request?.Result?.Data;
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequest : IDisposable
    {
        string m_Url, m_Method;
        byte[] m_Body;
        Task<WebResult> m_Task;
        DownloadHandler m_Download;

        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest { m_Url = uri, m_Method = "POST", m_Body = formData?.data, downloadHandler = new DownloadHandlerBuffer() };
        public DownloadHandler downloadHandler { get => m_Download; set { m_Download = value; if (value != null) value.m_Request = this; } }

        /// <summary>Starts the transfer off the main thread; the operation is done once it has finished.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Task != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            m_Task = WebTransfer.Start(m_Method, m_Url, m_Body);
            return new UnityWebRequestAsyncOperation(this);
        }

        internal WebResult Result => m_Task != null && m_Task.IsCompleted ? m_Task.Result : null;
        public bool isDone => Result != null;
        public string error => Result?.Error;
        public bool isNetworkError => Result != null && Result.Error != null && Result.Code == 0;
        public bool isHttpError => Result != null && Result.Code >= 400;
        public void Dispose() { }
    }

    /// <summary>Done as soon as its request's transfer has finished (checked when isDone is read, e.g. by the coroutine waiting on it).</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest m_Request;
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { m_Request = request; }
        public override bool isDone { get { if (!base.isDone && m_Request.isDone) base.isDone = true; return base.isDone; } }
    }
}
