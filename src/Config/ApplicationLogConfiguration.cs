/*
 * Copies logging settings from the application's default settings into the inherited logging
 * configuration as soon as an instance is constructed. The provider name is stored upper-cased,
 * the log4net provider turns on config-file use, and an empty output directory falls back to the
 * base log path.
 */
using SeldaNix.Common.App.Config;
using SeldaNix.Logging.Core;
using System;

namespace SeldaNix.Config
{
    public sealed class ApplicationLogConfiguration : LoggingConfiguration
    {
        public ApplicationLogConfiguration()
        {
            // Loading here means an instance is already filled before any caller reads its
            // settings.
            this.LoadConfiguration();
        }

        public void LoadConfiguration()
        {
            this.IsLoggingEnabled = SeldaNix.Properties.Settings.Default.IsLoggingEnabled;
            this.LoggingProvider = SeldaNix.Properties.Settings.Default.LoggingProvider.ToUpperInvariant();
            this.LoggingOutputDirectory = SeldaNix.Properties.Settings.Default.LoggingOutputDirectory;
            this.LoggingOutputFileName = SeldaNix.Properties.Settings.Default.LoggingOutputFileName;
            this.LoggingLevel = LogLevel.Convert(SeldaNix.Properties.Settings.Default.LoggingLevel);
            this.AutoFlush = SeldaNix.Properties.Settings.Default.LoggingAutoFlush;

            // The comparison ignores case anyway; for any other provider this method leaves
            // UseConfigFile unchanged.
            if (String.Compare("LOG4NET", this.LoggingProvider, StringComparison.InvariantCultureIgnoreCase) == 0)
            {
                this.UseConfigFile = true;
            }

            if (string.IsNullOrEmpty(this.LoggingOutputDirectory))
            {
                this.LoggingOutputDirectory = ApplicationConstants.BaseLogPath;
            }
        }
    }
}
