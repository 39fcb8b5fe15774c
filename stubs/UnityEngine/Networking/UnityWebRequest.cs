// Stand-in for Unity's UnityWebRequest, its download handler and async operation (real HTTP through WebTransfer).
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler : IDisposable
    {
        internal UnityWebRequest m_Request;
        public byte[] data => m_Request?.Result?.Data;
        public string text => data == null ? null : Encoding.UTF8.GetString(data);
        public bool isDone => m_Request != null && m_Request.isDone;
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
        readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
        byte[] m_Body;
        string m_ContentType;
        Task<WebResult> m_Task;
        DownloadHandler m_Download;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, byte[] body) : this(url, method) { this.downloadHandler = downloadHandler; m_Body = body; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var r = new UnityWebRequest(uri, kHttpVerbPOST, new DownloadHandlerBuffer(), formData?.data);
            r.m_ContentType = "application/x-www-form-urlencoded";
            return r;
        }
        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get => m_Download; set { m_Download = value; if (value != null) value.m_Request = this; } }
        public void SetRequestHeader(string name, string value) => m_Headers[name] = value;

        /// <summary>Starts the transfer off the main thread; the operation is done once it has finished.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (m_Task != null) throw new InvalidOperationException("UnityWebRequest has already been sent");
            m_Task = WebTransfer.Start(method, url, m_Body, m_ContentType, m_Headers);
            return new UnityWebRequestAsyncOperation(this);
        }

        internal WebResult Result => m_Task != null && m_Task.IsCompleted ? m_Task.Result : null;
        public bool isDone => Result != null;
        public long responseCode => Result?.Code ?? 0;
        public string error => Result?.Error;
        public bool isNetworkError => Result != null && Result.Error != null && Result.Code == 0;
        public bool isHttpError => Result != null && Result.Code >= 400;
        public void Dispose() { }
    }

    /// <summary>Done as soon as its request's transfer has finished (checked when isDone is read, e.g. by the coroutine waiting on it).</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; }
        public override bool isDone { get { if (!base.isDone && webRequest.isDone) base.isDone = true; return base.isDone; } }
    }
}
