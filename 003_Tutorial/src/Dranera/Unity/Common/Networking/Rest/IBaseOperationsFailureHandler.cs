namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Handles the failures of operations that the operations do not handle themselves.
    /// </summary>
    public interface IBaseOperationsFailureHandler
    {
        /// <summary>
        /// Whether the body of an error reply is API data worth reading, rather than, say, a page.
        /// </summary>
        bool CanHandleResponseErrorData(HttpResponse httpResponseError);

        void HandleInternalServerError();

        void HandleInvalidResponseDataFormat();

        void HandleServiceUnavailable(IBaseOperation operation);
    }
}
