namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Base of the server components: each builds its operations over one REST client and one
    /// failure handler.
    /// </summary>
    public abstract class RestComponent
    {
        protected RestComponent(IRestClient webClient, IBaseOperationsFailureHandler operationsFailureHandler)
        {
            AssertUtils.NotNull(webClient, "webClient");
            AssertUtils.NotNull(operationsFailureHandler, "operationsFailureHandler");

            WebClient = webClient;
            OperationsFailureHandler = operationsFailureHandler;
        }

        protected IRestClient WebClient { get; private set; }

        protected IBaseOperationsFailureHandler OperationsFailureHandler { get; private set; }
    }
}
