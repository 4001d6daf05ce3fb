using Newtonsoft.Json;

namespace SeldaNix.ApplicationCore.DTOs
{
    /// <summary>
    /// The culture names in use, and whether the settings overrode them.
    /// </summary>
    public class LocalizationDetails
    {
        [JsonProperty(PropertyName = "locale")]
        public string Locale { get; set; }

        [JsonProperty(PropertyName = "isLocaleOverridden")]
        public bool IsLocaleOverridden { get; set; }

        [JsonProperty(PropertyName = "language")]
        public string Language { get; set; }

        [JsonProperty(PropertyName = "isLanguageOverridden")]
        public bool IsLanguageOverridden { get; set; }
    }
}
