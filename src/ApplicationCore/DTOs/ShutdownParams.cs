using Newtonsoft.Json;
using SeldaNix.DTOs;

namespace SeldaNix.ApplicationCore.DTOs
{
    /// <summary>
    /// What the script side passes with a shutdown request; no exit code means Normal.
    /// </summary>
    public class ShutdownParams
    {
        [JsonProperty(PropertyName = "exitCode")]
        public ApplicationExitCode? ExitCode { get; set; }
    }
}
