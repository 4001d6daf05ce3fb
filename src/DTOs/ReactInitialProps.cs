using SeldaNix.ApplicationCore.DTOs;
using SeldaNix.Config;
using Newtonsoft.Json;

namespace SeldaNix.DTOs
{
    /// <summary>
    /// The initial properties passed to react native.
    /// </summary>
    public class ReactInitialProps
    {
        /// <summary>
        /// Gets or sets the application details.
        /// </summary>
        /// <value>The application details.</value>
        [JsonProperty(PropertyName = "appDetails")]
        public ApplicationDetails ApplicationDetails { get; set; }

        /// <summary>
        /// Gets or sets the system details.
        /// </summary>
        /// <value>
        /// The system details.
        /// </value>
        [JsonProperty(PropertyName = "systemDetails")]
        public SystemDetails SystemDetails { get; set; }

        /// <summary>
        /// Gets or sets the accessibility details.
        /// </summary>
        /// <value>
        /// The accessibility details.
        /// </value>
        [JsonProperty(PropertyName = "accessibilityDetails")]
        public AccessibilityDetails AccessibilityDetails { get; set; }

        /// <summary>
        /// Gets or sets the SeldaNix configuration.
        /// </summary>
        /// <value>
        /// The configuration.
        /// </value>
        [JsonProperty(PropertyName = "seldaNixConfiguration")]
        public SeldaNixConfiguration SeldaNixConfiguration { get; set; }

        /// <summary>
        /// Determines whether this instance [can serialize application details].
        /// </summary>
        /// <returns>
        /// true if this instance [can serialize application details]; otherwise, false.
        /// </returns>
        public bool ShouldSerializeApplicationDetails()
        {
            // Newtonsoft.Json calls a public bool method named ShouldSerialize plus the property
            // name before writing that property. Returning false omits a null section from the
            // props sent to React Native instead of writing null.
            return this.ApplicationDetails != null;
        }

        /// <summary>
        /// Determines whether this instance [can serialize system details].
        /// </summary>
        /// <returns>
        /// true if this instance [can serialize system details]; otherwise, false.
        /// </returns>
        public bool ShouldSerializeSystemDetails()
        {
            return this.SystemDetails != null;
        }

        /// <summary>
        /// Determines whether this instance [can serialize accessibility details].
        /// </summary>
        /// <returns>
        /// true if this instance [can serialize accessibility details]; otherwise, false.
        /// </returns>
        public bool ShouldSerializeAccessibilityDetails()
        {
            return this.AccessibilityDetails != null;
        }

        /// <summary>
        /// Determines whether this instance [can serialize configuration].
        /// </summary>
        /// <returns>
        /// true if this instance [can serialize configuration]; otherwise, false.
        /// </returns>
        public bool ShouldSerializeSeldaNixConfiguration()
        {
            // Same rule for the configuration section: a null configuration is left out of the
            // JSON entirely.
            return this.SeldaNixConfiguration != null;
        }
    }
}
