/*
 * Keeps the report configuration given at construction, which names the logs folder a report
 * carries, and exposes it read-only.
 */
using ReactNative.Modules.Core;
using SeldaNix.SendReportHandler.DTOs;

namespace SeldaNix.SendReportHandler
{
    /// <summary>
    /// The script side's problem report module.
    /// </summary>
    public class SendReportHandlerPackage : IReactPackage
    {
        public SendReportHandlerPackage(SendReportConfiguration configuration)
        {
            Configuration = configuration;
        }

        public SendReportConfiguration Configuration { get; }
    }
}
