using System;
using System.Diagnostics;
using System.IO;
using SeldaNix.Logging.Core;

namespace SeldaNix.Config
{
    /// <summary>
    /// Configuration for SeldaNix Redux logging
    /// </summary>
    /// <seealso cref="SeldaNix.Logging.Core.LoggingConfiguration" />
    public sealed class ReduxLogConfiguration : LoggingConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ReduxLogConfiguration"/> class.
        /// </summary>
        public ReduxLogConfiguration()
        {
            LoggingOutputDirectory = Common.App.Config.ApplicationConstants.BaseLogPath;
        }

        /// <summary>
        /// Return the default logging output file path for this log file.
        /// This method must be overridden for all non-default logging configuration even if the enable logging state property is not set. This is because the logger may already be initialized such that the caller can choose to dynamically turn on logging (say change LevelSwitch). In that situation this method will be called to determine the output path.
        /// </summary>
        /// <returns> Absolute file path </returns>
        public override string GenerateLoggingOutputFileName()
        {    
            // Uses hyphens instead of colons, because colons are not allowed in Windows file
            // names. Times are in UTC.
            string timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH-mm-ss");
            // The process id keeps two instances started in the same second apart. For example,
            // process 4120 writes "SeldaNix-Win-Redux-<timestamp>[4120].log".
            var logfile = $"SeldaNix-Win-Redux-{timestamp}[{Process.GetCurrentProcess().Id}].log";

            return Path.Combine(LoggingOutputDirectory, logfile);
        }
    }
}
