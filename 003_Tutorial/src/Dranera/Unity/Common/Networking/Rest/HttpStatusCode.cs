namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// HTTP status codes, each member valued as its code; other codes are carried as plain values.
    /// </summary>
    public enum HttpStatusCode
    {
        OK = 200,
        Unauthorized = 401,
        NotFound = 404,
        Conflict = 409,
        InternalServerError = 500,
        ServiceUnavailable = 503
    }
}
