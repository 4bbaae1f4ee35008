// Stand-in for Unity's UnityEngine.WWW (the engine is not on this machine): a real HTTP GET (or a
// POST with a body and headers) with System.Net.Http, or the file of a file:// URL.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private readonly Task m_Task;
        private byte[] m_Bytes = new byte[0];
        private string m_Error;

        public WWW(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                m_Task = Task.CompletedTask;
                try { m_Bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
                catch (Exception e) { m_Error = e.Message; }
                return;
            }
            m_Task = Task.Run(() => Fetch(url, null, null));
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Task = Task.Run(() => Fetch(url, postData, headers));
        }

        private async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                {
                    foreach (KeyValuePair<string, string> header in headers)
                    {
                        if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                    }
                }
                using (request)
                using (HttpResponseMessage response = await s_Client.SendAsync(request, m_Cancel.Token))
                {
                    m_Bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                m_Error = e.Message;
            }
        }

        public bool isDone { get { return m_Task.IsCompleted; } }

        // Read before the end, they wait for it.
        public byte[] bytes { get { m_Task.Wait(); return m_Bytes; } }
        public string error { get { m_Task.Wait(); return m_Error; } }

        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) return reader.ReadToEnd();
            }
        }

        public void Dispose() { m_Cancel.Cancel(); }
    }
}
