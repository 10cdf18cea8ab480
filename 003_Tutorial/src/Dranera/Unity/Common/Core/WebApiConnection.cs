namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// A named address of the web API.
    /// </summary>
    public sealed class WebApiConnection
    {
        public string Name { get; set; }

        public string Url { get; set; }
    }
}
