using Newtonsoft.Json;

namespace SeldaNix.Config
{
    /// <summary>
    /// SeldaNix specific configuration data class, returned from Shell and used by React-Native.
    /// </summary>
    public class SeldaNixAppConfiguration
    {
        /// <summary>
        /// Gets or sets the enterprise id.
        /// </summary>
        /// <value>
        /// The enterprise id.
        /// </value>
        [JsonProperty(PropertyName = "enterprise_id")]
        public string EnterpriseId { get; set; }
    }
}
