// Stand-in for Photon Chat: the user id and authentication parameters a client connects with.
using System;

namespace ExitGames.Client.Photon.Chat
{
    /// <summary>
    /// The user id and the authentication type and parameters of a connection.
    /// </summary>
    public class AuthenticationValues
    {
        public AuthenticationValues(string userId)
        {
            UserId = userId;
            AuthType = CustomAuthenticationType.None;
        }

        public string UserId { get; set; }

        public CustomAuthenticationType AuthType { get; set; }

        /// <summary>
        /// The parameters as a URL query ("key=value&amp;key2=value2"), escaped.
        /// </summary>
        public string AuthGetParameters { get; private set; }

        public void AddAuthParameter(string key, string value)
        {
            string parameter = Uri.EscapeDataString(key) + "=" + Uri.EscapeDataString(value ?? string.Empty);
            AuthGetParameters = string.IsNullOrEmpty(AuthGetParameters) ? parameter : AuthGetParameters + "&" + parameter;
        }
    }
}
