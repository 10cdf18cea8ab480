namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// The application's settings: its version, the credentials of the outside services, the web
    /// API addresses and the social networks on offer.
    /// </summary>
    public sealed class AppConfiguration
    {
        public string Version { get; set; }

        public AppCredentials Credentials { get; set; }

        public WebApiConnections WebApiConnections { get; set; }

        public SocialNetworksConfiguration SocialNetworksConfiguration { get; set; }
    }
}
