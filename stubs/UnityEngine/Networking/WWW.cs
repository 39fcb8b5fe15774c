// Stand-in for Unity's WWWForm and legacy WWW class (real HTTP through WebTransfer).
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>Fields sent url-encoded (application/x-www-form-urlencoded).</summary>
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        public byte[] data
        {
            get
            {
                var sb = new StringBuilder();
                foreach (var f in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(WebTransfer.Encode(f.Key)).Append('=').Append(WebTransfer.Encode(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }

    /// <summary>GET, or POST when data is given; done (and yieldable) once the response or error is in.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly Task<WebResult> m_Task;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            m_Task = WebTransfer.Start(postData == null ? "GET" : "POST", url, postData);
        }

        public bool isDone => m_Task.IsCompleted;
        public override bool keepWaiting => !isDone;
        WebResult Result => isDone ? m_Task.Result : null;
        public string error => Result?.Error;
        public byte[] bytes => Result?.Data ?? new byte[0];
        public string text => Result == null ? string.Empty : Encoding.UTF8.GetString(Result.Data);

        public void LoadImageIntoTexture(Texture2D tex) { if (tex != null && isDone) tex.LoadImage(bytes); }

        /// <summary>
        /// Does nothing here and the download runs on, unlike Unity's WWW, whose Dispose stops a
        /// download in progress.
        /// </summary>
        public void Dispose() { }
    }
}
