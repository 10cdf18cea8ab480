namespace Dranera.Unity.Common.Networking.Rest
{
    /// <summary>
    /// The HTTP method of a request.
    /// </summary>
    public enum RequestType
    {
        Get = 0,
        Post = 1,
        Put = 2
    }
}
