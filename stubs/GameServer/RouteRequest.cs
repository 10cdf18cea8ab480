// Stand-in for the game's server: what a route handler gets from one request.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Dranera.Troopers.Communication;

namespace GameServer
{
    /// <summary>
    /// The request as a handler sees it: the calling player (for authorized routes), the values of
    /// the path's {placeholders}, the query, the body and the time the request came in.
    /// </summary>
    internal sealed class RouteRequest
    {
        private readonly IDictionary<string, string> values;
        private readonly NameValueCollection query;
        private readonly string body;

        public RouteRequest(PlayerState player, IDictionary<string, string> values, NameValueCollection query, string body, DateTime now)
        {
            Player = player;
            this.values = values;
            this.query = query;
            this.body = body;
            Now = now;
        }

        public PlayerState Player { get; private set; }

        public DateTime Now { get; private set; }

        public string Value(string name)
        {
            return values[name];
        }

        public int Int(string name, ApiErrorCode errorCode)
        {
            int result;
            if (!int.TryParse(values[name], out result))
            {
                throw new ApiException(errorCode, "Not a number: " + values[name]);
            }

            return result;
        }

        /// <summary>
        /// A path value that the client writes as the enum's number (or name); it must be defined.
        /// </summary>
        public TEnum Enum<TEnum>(string name, ApiErrorCode errorCode) where TEnum : struct
        {
            TEnum result;
            if (!System.Enum.TryParse(values[name], true, out result) || !System.Enum.IsDefined(typeof(TEnum), result))
            {
                throw new ApiException(errorCode, "Unknown " + typeof(TEnum).Name + ": " + values[name]);
            }

            return result;
        }

        public string Query(string name)
        {
            return query[name];
        }

        public T Body<T>(ApiErrorCode errorCode)
        {
            T result;
            try
            {
                result = WireJson.Deserialize<T>(body);
            }
            catch (Newtonsoft.Json.JsonException e)
            {
                throw new ApiException(errorCode, "Invalid request body: " + e.Message);
            }

            if (result == null)
            {
                throw new ApiException(errorCode, "The request has no body.");
            }

            return result;
        }
    }
}
