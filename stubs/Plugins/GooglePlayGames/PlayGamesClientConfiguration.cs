// Stand-in for Google Play Games: the client configuration and its builder.
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// What the client asks for at sign-in: its OAuth scopes.
    /// </summary>
    public class PlayGamesClientConfiguration
    {
        private readonly string[] scopes;

        private PlayGamesClientConfiguration(string[] scopes)
        {
            this.scopes = scopes;
        }

        public string[] Scopes
        {
            get { return scopes; }
        }

        /// <summary>
        /// Collects the scopes of a configuration.
        /// </summary>
        public class Builder
        {
            private readonly List<string> scopes = new List<string>();

            public Builder AddOauthScope(string scope)
            {
                scopes.Add(scope);
                return this;
            }

            public PlayGamesClientConfiguration Build()
            {
                return new PlayGamesClientConfiguration(scopes.ToArray());
            }
        }
    }
}
