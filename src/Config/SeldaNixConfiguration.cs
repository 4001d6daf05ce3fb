using Newtonsoft.Json;

namespace SeldaNix.Config
{
    /// <summary>
    /// SeldaNix specific configuration data class, returned from Shell and used by React-Native.
    /// </summary>
    public class SeldaNixConfiguration
    {
        /// <summary>
        /// Gets or sets the app configuration.
        /// </summary>
        /// <value>
        /// The app configuration.
        /// </value>
        [JsonProperty(PropertyName = "seldanixapp")]
        public SeldaNixAppConfiguration AppConfig { get; set; }
    }
}
