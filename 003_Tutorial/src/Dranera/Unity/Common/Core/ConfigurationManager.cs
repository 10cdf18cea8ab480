using System.IO;
using Newtonsoft.Json;
using UnityEngine;

namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// Reads a settings class once from its JSON text asset, "Configuration/&lt;class name&gt;" in the
    /// resources, and keeps it.
    /// </summary>
    public static class ConfigurationManager<T> where T : class
    {
        private const string ConfigurationFolder = "Configuration/";

        private static readonly IDataSerializer serializer = new JSONSerializer(new JsonSerializerSettings());

        private static T configuration;

        /// <summary>
        /// Throws FileNotFoundException when the settings file does not ship with the client.
        /// </summary>
        public static T Configuration
        {
            get { return configuration ?? (configuration = Load()); }
        }

        private static T Load()
        {
            string path = ConfigurationFolder + typeof(T).Name;
            var asset = Resources.Load<TextAsset>(path);
            if (asset == null)
            {
                throw new FileNotFoundException(string.Format("The settings file '{0}' is not found in the resources.", path), path);
            }

            T result = serializer.Deserialize<T>(asset.text);
            if (result == null)
            {
                throw new InvalidDataException(string.Format("The settings file '{0}' is empty.", path));
            }

            return result;
        }
    }
}
