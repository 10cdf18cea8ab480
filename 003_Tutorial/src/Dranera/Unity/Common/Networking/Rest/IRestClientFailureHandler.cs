namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Handles an operation whose request got no reply at all.
    /// </summary>
    public interface IRestClientFailureHandler
    {
        void HandleLostConnection(IBaseOperation operation);
    }
}
