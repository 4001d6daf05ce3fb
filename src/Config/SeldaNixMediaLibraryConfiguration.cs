/*
 * Fills the inherited media library logging and crash dump settings once, from the constructor.
 * Each directory goes through the same chain: the configured path, then a "Logs" or "Crash" folder
 * under the application directory when that path is blank or holds invalid path characters, then
 * an empty string when the existence check on the result fails. Crash dump settings are set only
 * when the application setting enables them.
 */
using System.IO;
using SeldaNix.Common.App.Config;
using SeldaNix.Common.Utilities;
using ReactNativeSeldaNix.DTOs;

namespace SeldaNix.Config
{
    /// <summary>
    /// MediaLibrary configuration
    /// </summary>
    /// <seealso cref="ReactNativeSeldaNix.DTOs.MediaLibraryConfiguration" />
    public sealed class SeldaNixMediaLibraryConfiguration : MediaLibraryConfiguration
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SeldaNixMediaLibraryConfiguration"/> class.
        /// </summary>
        public SeldaNixMediaLibraryConfiguration()
        {
            LoadConfiguration();
        }

        /// <summary>
        /// Loads the configuration.
        /// </summary>
        private void LoadConfiguration()
        {
            // Set log directory and log prefix
            string loggingOutputDirectory = ApplicationConstants.BaseLogPath;
            if (string.IsNullOrWhiteSpace(loggingOutputDirectory))
            {
                loggingOutputDirectory = Path.Combine(ApplicationConstants.AppDirectory, "Logs");
            }

            // Runs after the blank check, so the value is never null when IndexOfAny is called.
            if (loggingOutputDirectory.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                loggingOutputDirectory = Path.Combine(ApplicationConstants.AppDirectory, "Logs");
            }

            if (!FileUtilities.CheckDirectoryExists(loggingOutputDirectory, true))
            {
                // A failed check leaves the directory empty instead of keeping the path that
                // failed.
                loggingOutputDirectory = string.Empty;
            }

            LoggingOutputDirectory = loggingOutputDirectory;
            LogPrefix = "SeldaNix-Win-Media";

            // Set crash dump output
            if (Properties.Settings.Default.EnableCrashDumpGeneration)
            {
                // Reached only when the setting is on; otherwise the crash dump properties keep
                // their inherited values.
                string crashDumpOutputDirectory = ApplicationConstants.CrashDumpPath;
                if (string.IsNullOrWhiteSpace(crashDumpOutputDirectory))
                {
                    crashDumpOutputDirectory = Path.Combine(ApplicationConstants.AppDirectory, "Crash");
                }

                if (crashDumpOutputDirectory.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                {
                    crashDumpOutputDirectory = Path.Combine(ApplicationConstants.AppDirectory, "Crash");
                }

                if (!FileUtilities.CheckDirectoryExists(crashDumpOutputDirectory, true))
                {
                    crashDumpOutputDirectory = string.Empty;
                }

                CrashDumpOutputDirectory = crashDumpOutputDirectory;
                // Generation stays off when the directory check failed, so dumps are enabled only
                // when a directory survived every check.
                EnableCrashDumpGeneration = !string.IsNullOrEmpty(crashDumpOutputDirectory);
            }
        }
    }
}
