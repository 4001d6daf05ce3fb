/*
 * A plain data object that Newtonsoft.Json writes under the camel-case keys named in each
 * attribute. ApplicationDetailsBuilder fills it, and ApplicationManager exposes it.
 */
using Newtonsoft.Json;

namespace SeldaNix.ApplicationCore.DTOs
{
    /// <summary>
    /// The application's identity, paths and version, handed to the script side.
    /// </summary>
    public class ApplicationDetails
    {
        [JsonProperty(PropertyName = "appId")]
        public int AppId { get; set; }

        [JsonProperty(PropertyName = "appPath")]
        public string AppPath { get; set; }

        [JsonProperty(PropertyName = "dataPath")]
        public string DataPath { get; set; }

        [JsonProperty(PropertyName = "logPath")]
        public string LogPath { get; set; }

        [JsonProperty(PropertyName = "resourcePath")]
        public string ResourcePath { get; set; }

        [JsonProperty(PropertyName = "appVersion")]
        public string AppVersion { get; set; }

        /// <summary>
        /// True when the version was overridden, as recorded through SetAppVersionOverridden.
        /// </summary>
        [JsonProperty(PropertyName = "isAppVersionOverride")]
        public bool IsAppVersionOverride { get; set; }

        /// <summary>
        /// Serialized as a nested JSON object. It stays null when the builder never sets it.
        /// </summary>
        [JsonProperty(PropertyName = "localizationDetails")]
        public LocalizationDetails LocalizationDetails { get; set; }

        [JsonProperty(PropertyName = "isBundleMode")]
        public bool IsBundleMode { get; set; }
    }
}
