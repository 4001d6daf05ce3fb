namespace SeldaNix.DTOs
{
    /// <summary>
    /// The branding data.
    /// </summary>
    public class Branding
    {
        /// <summary>
        /// Gets or sets the enterprise logo data.
        /// </summary>
        /// <value>
        /// The enterprise logo data.
        /// </value>
        public byte[] EnterpriseLogoData { get; set; }

        /// <summary>
        /// Gets or sets the enterprise logo URL.
        /// </summary>
        /// <value>
        /// The enterprise logo URL.
        /// </value>
        public string EnterpriseLogoUrl { get; set; }
    }
}
