/*
 * Converts a SocialNetworkName to its SocialConnectionName counterpart, pairing GameCenter with
 * GameCenter and GooglePlay with Google.
 */
using Dranera.Troopers.Communication.DataTransferObjects;


    public static class SocialNetworkNameExtension
    {
        public static SocialConnectionName ToSocialConnectionName(this SocialNetworkName socialNetworkName)
        {
            switch (socialNetworkName)
            {
                case SocialNetworkName.GameCenter:
                    return SocialConnectionName.GameCenter;
                case SocialNetworkName.GooglePlay:
                    return SocialConnectionName.Google;
                // Any other value is logged as an error and falls back to Google instead of
                // throwing, so callers still get a value.
                default:
                    Logger.LogError("Can't convert SocialNetworkName to SocialConnectionName.", "UNGROUPED");
                    return SocialConnectionName.Google;
            }
        }
    }
