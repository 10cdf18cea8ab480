using System;
using System.Collections.Generic;
using System.Linq;

namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// The web API addresses that the client knows, and the name of the one in use.
    /// </summary>
    public sealed class WebApiConnections
    {
        /// <summary>
        /// When this environment variable is set, its value is the address of the web API in place of
        /// the active connection's, e.g. a game server started on another port.
        /// </summary>
        public const string UrlOverrideVariable = "TROOPERS_WEB_API_URL";

        public WebApiConnections()
        {
            Connections = new List<WebApiConnection>();
        }

        public string ActiveConnectionName { get; set; }

        public List<WebApiConnection> Connections { get; set; }

        public string GetActiveUrl()
        {
            string overridingUrl = Environment.GetEnvironmentVariable(UrlOverrideVariable);
            if (!string.IsNullOrEmpty(overridingUrl))
            {
                return overridingUrl.TrimEnd('/');
            }

            WebApiConnection connection = Connections.FirstOrDefault(item => item.Name == ActiveConnectionName);
            if (connection == null)
            {
                throw new InvalidOperationException(string.Format("The active web API connection '{0}' is not configured.", ActiveConnectionName));
            }

            return connection.Url.TrimEnd('/');
        }
    }
}
