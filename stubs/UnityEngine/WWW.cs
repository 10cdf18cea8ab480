// Stand-in for the Unity engine: WWW, a web request over real HTTP (HttpClient) on a background task.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A GET (or a POST with postData) run in the background; a coroutine that yields it waits until isDone.
    /// error is null on a 2xx answer, "404 Not Found" style text otherwise, or the connection's failure;
    /// responseHeaders hold the answer's headers and its STATUS line. file:// addresses read the file.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        /// <summary>
        /// A pooled connection idle for 5 s is not reused: the server's HttpListener drops one idle for
        /// 15 s, and a request sent on it as it goes fails.
        /// </summary>
        private static readonly HttpClient Client =
            new HttpClient(new SocketsHttpHandler { PooledConnectionIdleTimeout = TimeSpan.FromSeconds(5) });

        private readonly Dictionary<string, string> headersReceived =
            new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        private volatile bool done;
        private byte[] data = new byte[0];
        private string errorText;
        private Texture2D textureValue;

        public WWW(string url)
            : this(url, null, null)
        {
        }

        public WWW(string url, byte[] postData)
            : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            Task.Run(() => Fetch(url, postData, headers));
        }

        public string url { get; private set; }

        public bool isDone { get { return done; } }

        public override bool keepWaiting { get { return !done; } }

        public string error { get { return done ? errorText : null; } }

        public byte[] bytes { get { return done ? data : new byte[0]; } }

        /// <summary>The body as UTF-8 text (without a byte-order mark).</summary>
        public string text
        {
            get
            {
                byte[] body = bytes;
                bool bom = body.Length >= 3 && body[0] == 0xEF && body[1] == 0xBB && body[2] == 0xBF;
                return bom ? Encoding.UTF8.GetString(body, 3, body.Length - 3) : Encoding.UTF8.GetString(body);
            }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return done ? new Dictionary<string, string>(headersReceived, StringComparer.OrdinalIgnoreCase) : new Dictionary<string, string>(); }
        }

        /// <summary>The body as an image (a blank 2x2 texture when it is not one).</summary>
        public Texture2D texture
        {
            get
            {
                if (textureValue == null && done)
                {
                    textureValue = new Texture2D(2, 2);
                    textureValue.LoadImage(data);
                }
                return textureValue;
            }
        }

        public void Dispose()
        {
        }

        private async Task Fetch(string address, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                Uri uri = new Uri(address);
                if (uri.IsFile)
                {
                    data = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri))
                {
                    if (postData != null)
                    {
                        request.Content = new ByteArrayContent(postData);
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> header in headers)
                        {
                            if (!request.Headers.TryAddWithoutValidation(header.Key, header.Value) && request.Content != null)
                            {
                                request.Content.Headers.Remove(header.Key);
                                request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                            }
                        }
                    }
                    using (HttpResponseMessage response = await Client.SendAsync(request).ConfigureAwait(false))
                    {
                        int code = (int)response.StatusCode;
                        string status = string.Format("HTTP/{0} {1} {2}", response.Version, code, response.ReasonPhrase);
                        foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers.Concat(response.Content.Headers))
                        {
                            headersReceived[header.Key] = string.Join(", ", header.Value);
                        }
                        headersReceived["STATUS"] = status;
                        data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (code < 200 || code > 299)
                        {
                            errorText = code + " " + response.ReasonPhrase;
                        }
                    }
                }
            }
            catch (HttpRequestException e)
            {
                errorText = "Cannot connect to destination host: " + e.Message;
            }
            catch (Exception e)
            {
                errorText = e.Message;
            }
            finally
            {
                done = true;
            }
        }
    }
}
