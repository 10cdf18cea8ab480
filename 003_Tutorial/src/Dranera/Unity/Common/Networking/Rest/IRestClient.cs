using System;

namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// Sends operations to the server: queued ones one at a time in order, forced ones at once.
    /// </summary>
    public interface IRestClient
    {
        void SendRequest(IBaseOperation operation);

        /// <summary>
        /// Sends the operation at once, past the queue, and calls completed after its reply has been
        /// handled, whatever the reply was.
        /// </summary>
        void ForceSendRequest(IBaseOperation operation, Action completed);
    }
}
