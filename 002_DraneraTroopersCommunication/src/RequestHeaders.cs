/*
 * Header names for requests. Because of nameof, each value equals its field name; for example,
 * ClientVersion is "ClientVersion".
 */
using System;

namespace Dranera.Troopers.Communication
{
    public static class RequestHeaders
    {
        public static readonly String Authentication = nameof(Authentication);
        public static readonly String ClientVersion = nameof(ClientVersion);
        public static readonly String ApiVersion = nameof(ApiVersion);
    }
}
