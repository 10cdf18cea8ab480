namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// The application's identity in the stores and its keys for the outside services.
    /// </summary>
    public sealed class AppCredentials
    {
        public string AndroidBase64ApiPublicKey { get; set; }

        public string BundleIdentifier { get; set; }

        public Dranera.Troopers.Common.ApplicationStoreName StoreIdentity { get; set; }

        public string StoreLink { get; set; }

        public string FlurryId { get; set; }

        public string LogmaticApiKey { get; set; }

        public string MatAdviserId { get; set; }

        public string MatConversionKey { get; set; }
    }
}
