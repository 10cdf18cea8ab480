using System;
using System.Collections.Generic;

namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// A request as the REST client sends it, and the receiver of its reply.
    /// </summary>
    public interface IBaseOperation
    {
        string Url { get; }

        RequestType RequestType { get; }

        IDictionary<string, string> Headers { get; }

        /// <summary>
        /// The body, or null when the request has none.
        /// </summary>
        byte[] Content { get; }

        void ProcessResponse(HttpResponse response, TimeSpan roundTripTime);
    }
}
