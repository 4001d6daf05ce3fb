using System;
using Newtonsoft.Json;

namespace SeldaNix.ApplicationCore.DTOs
{
    /// <summary>
    /// The running system, read when the object is made.
    /// </summary>
    public class SystemDetails
    {
        [JsonProperty(PropertyName = "osVersion")]
        public string OSVersion { get; } = Environment.OSVersion.Version.ToString();

        [JsonProperty(PropertyName = "is64BitOperatingSystem")]
        public bool Is64BitOperatingSystem { get; } = Environment.Is64BitOperatingSystem;
    }
}
