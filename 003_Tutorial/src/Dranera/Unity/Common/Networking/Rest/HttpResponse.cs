namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// The status and body text of a server reply.
    /// </summary>
    public sealed class HttpResponse
    {
        public HttpResponse(HttpStatusCode statusCode, string dataAsText)
        {
            StatusCode = statusCode;
            DataAsText = dataAsText ?? string.Empty;
        }

        public HttpStatusCode StatusCode { get; private set; }

        /// <summary>
        /// The body; empty, never null, when the reply has none.
        /// </summary>
        public string DataAsText { get; private set; }
    }
}
