// Stand-in for Unity's engine: WWW, a real HTTP GET (written from the project's calls).
using System;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    // The request is done in the constructor, so it is done by the time a coroutine yields it. The
    // WWW_SERVER setting (e.g. http://127.0.0.1:5080) takes the place of every URL's scheme, host and
    // port, keeping path and query; unset, the URL's own host is asked.
    public sealed class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        Texture2D tex;

        public bool isDone { get; } = true;
        public byte[] bytes { get; } = new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public string error { get; }   // null unless the request failed or answered other than 2xx
        public override bool keepWaiting => !isDone;

        public WWW(string url)
        {
            try
            {
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(HttpMethod.Get, Redirect(url))))
                using (var body = new MemoryStream())
                {
                    response.Content.ReadAsStream().CopyTo(body);
                    bytes = body.ToArray();
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.InnerException != null ? e.Message + " (" + e.InnerException.Message + ")" : e.Message;
            }
        }

        public Texture2D texture
        {
            get
            {
                if (tex == null) { tex = new Texture2D(2, 2); tex.LoadImage(bytes); }
                return tex;
            }
        }

        static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("WWW_SERVER");
            int start = url.IndexOf("://", StringComparison.Ordinal);
            if (string.IsNullOrEmpty(server) || start < 0) return url;
            int rest = url.IndexOfAny(new[] { '/', '?', '#' }, start + 3);
            string path = rest < 0 ? "/" : url.Substring(rest);
            return server.TrimEnd('/') + (path[0] == '/' ? path : "/" + path);
        }
    }
}
