using System.IO;

namespace SeldaNix.Logging.Core
{
    /// <summary>
    /// Where and what a logger manager writes. Logging is off until IsLoggingEnabled is set.
    /// </summary>
    public class LoggingConfiguration
    {
        public bool IsLoggingEnabled { get; set; }

        public string LoggingProvider { get; set; }

        public string LoggingOutputDirectory { get; set; }

        public string LoggingOutputFileName { get; set; }

        public LogLevel LoggingLevel { get; set; } = LogLevel.Info;

        public bool AutoFlush { get; set; }

        public bool UseConfigFile { get; set; }

        /// <summary>
        /// The absolute path of the log file.
        /// </summary>
        public virtual string GenerateLoggingOutputFileName()
        {
            return Path.Combine(LoggingOutputDirectory, LoggingOutputFileName);
        }
    }
}
