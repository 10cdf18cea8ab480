// Stand-in for the game's server: the API error that a route answers with.
using System;
using Dranera.Troopers.Communication;

namespace GameServer
{
    /// <summary>
    /// Thrown by a route to answer 409 with a ResponseError of this code, as the game's server does.
    /// </summary>
    public sealed class ApiException : Exception
    {
        public ApiException(ApiErrorCode code, string message)
            : base(message)
        {
            Code = code;
        }

        public ApiErrorCode Code { get; private set; }

        /// <summary>
        /// The error body; a subclass of ResponseError when the route needs more than code and message.
        /// </summary>
        public ResponseError Error { get; set; }
    }
}
