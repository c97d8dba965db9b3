// Part of the Unity engine stand-in: WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    /// <summary>Fetches for real (http(s) GET, or POST with postData; file://) on a background thread. Yielded from a
    /// coroutine, the coroutine resumes in the first frame after it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_Url;
        volatile bool m_Done;
        byte[] m_Bytes;
        string m_Error;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            Interlocked.Increment(ref StandIn.s_Downloads);
            ThreadPool.QueueUserWorkItem(_ => Fetch(postData, headers));
        }

        void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri;
                if (string.IsNullOrEmpty(m_Url) || !Uri.TryCreate(m_Url, UriKind.Absolute, out uri)) { m_Error = "<url> malformed"; return; }
                if (uri.IsFile) { m_Bytes = File.ReadAllBytes(uri.LocalPath); return; }
                HttpWebRequest request = WebRequest.CreateHttp(uri);
                if (uri.IsLoopback) request.Proxy = null;
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) request.ContentType = h.Value;
                        else request.Headers[h.Key] = h.Value;
                    }
                if (postData != null)
                {
                    request.Method = "POST";
                    if (request.ContentType == null) request.ContentType = "application/x-www-form-urlencoded";
                    using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
                }
                HttpWebResponse response;
                try { response = (HttpWebResponse)request.GetResponse(); }
                catch (WebException e)
                {
                    response = e.Response as HttpWebResponse;
                    if (response == null) throw;
                }
                using (response)
                using (Stream s = response.GetResponseStream())
                using (MemoryStream ms = new MemoryStream())
                {
                    s.CopyTo(ms);
                    m_Bytes = ms.ToArray();
                    m_ResponseHeaders["STATUS"] = "HTTP/" + response.ProtocolVersion + " " + (int)response.StatusCode + " " + response.StatusDescription;
                    foreach (string key in response.Headers.AllKeys) m_ResponseHeaders[key.ToUpperInvariant()] = response.Headers[key];
                    int code = (int)response.StatusCode;
                    if (code >= 400) m_Error = code + " " + response.StatusDescription;
                }
            }
            catch (Exception e) { m_Error = e.Message; }
            finally
            {
                m_Done = true;
                Interlocked.Decrement(ref StandIn.s_Downloads);
            }
        }

        public string url { get { return m_Url; } }
        public bool isDone { get { return m_Done; } }
        /// <summary>
        /// This jumps straight from 0 to 1 when the fetch ends, whereas Unity's WWW reports the
        /// fraction downloaded so far.
        /// </summary>
        public float progress { get { return m_Done ? 1f : 0f; } }
        public override bool keepWaiting { get { return !m_Done; } }

        /// <summary>Null when the fetch succeeded; HTTP errors read like "404 Not Found".</summary>
        public string error { get { return m_Done ? m_Error : null; } }

        public byte[] bytes { get { Ready(); return m_Bytes ?? new byte[0]; } }

        public string text
        {
            get
            {
                string s = Encoding.UTF8.GetString(bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        /// <summary>A new texture decoded from the bytes each time (an 8x8 blank one when they are no image).</summary>
        public Texture2D texture
        {
            get
            {
                Texture2D t = new Texture2D(8, 8);
                t.LoadImage(bytes);
                return t;
            }
        }

        public Dictionary<string, string> responseHeaders { get { return m_Done ? m_ResponseHeaders : new Dictionary<string, string>(); } }

        void Ready()
        {
            if (!m_Done) throw new UnityException("WWW is not ready downloading yet");
        }

        /// <summary>
        /// Does nothing here, so a fetch under way runs on to its end; Unity's WWW aborts a running
        /// download and frees it.
        /// </summary>
        public void Dispose() { }
    }
}
