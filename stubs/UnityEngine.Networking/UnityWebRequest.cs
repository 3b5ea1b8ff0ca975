// Stand-in for UnityEngine.Networking's UnityWebRequest: real HTTP GET through System.Net.Http on a background task (the engine is not available here).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest m_Request;

        public override bool isDone
        {
            get { return m_Request.isDone; }
        }

        public override float progress
        {
            // Progress jumps straight from 0 to 1 in this stub, whereas Unity's operation reports
            // partial values while the transfer runs.
            get { return m_Request.isDone ? 1f : 0f; }
        }
    }

    public class UnityWebRequest : IDisposable
    {
        /// <summary>
        /// Every request here gives up after 30 seconds; Unity's own timeout defaults to 0, which
        /// means no limit.
        /// </summary>
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        volatile bool m_Done;

        string m_Url;
        public DownloadHandler downloadHandler { get; private set; }
        public string error { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }

        public bool isDone
        {
            get { return m_Done; }
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { m_Url = uri, downloadHandler = new DownloadHandler() };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await s_Client.GetAsync(m_Url))
                    {
                        downloadHandler.text = await response.Content.ReadAsStringAsync();
                        if (!response.IsSuccessStatusCode)
                        {
                            isHttpError = true;
                            error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
                m_Done = true;
            });
            return new UnityWebRequestAsyncOperation { m_Request = this };
        }

        // The response is released when it is read, so there is nothing left to free here.
        public void Dispose()
        {
        }
    }
}
