/*
 * Carries one high-contrast flag, serialized under the key isHighContrast.
 */
using Newtonsoft.Json;

namespace SeldaNix.ApplicationCore.DTOs
{
    public class AccessibilityDetails
    {
        [JsonProperty(PropertyName = "isHighContrast")]
        public bool IsHighContrast { get; set; }
    }
}
