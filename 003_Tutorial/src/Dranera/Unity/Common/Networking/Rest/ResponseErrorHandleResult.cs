namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// An error reply with the error data read from its body, when the body could be read.
    /// </summary>
    public sealed class ResponseErrorHandleResult
    {
        public ResponseErrorHandleResult(HttpResponse response, object errorData)
        {
            Response = response;
            ErrorData = errorData;
        }

        public HttpResponse Response { get; private set; }

        public bool HasErrorData
        {
            get { return ErrorData != null; }
        }

        public object ErrorData { get; private set; }
    }
}
