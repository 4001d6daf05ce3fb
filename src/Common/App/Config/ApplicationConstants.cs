/*
 * Fills static properties once, from the location of the assembly that defines this class, the
 * local application data folder and an environment variable. Initialize must run before any
 * property is read, because until then each one is null. AppPath is set last and serves as the
 * done flag: a call after a complete run returns at once, while a run that threw partway leaves it
 * null, so a later call starts over.
 */
using System;
using System.Diagnostics;
using System.IO;
using SeldaNix.Common.Utilities;

namespace SeldaNix.Common.App.Config
{
    /// <summary>
    /// The application's paths, names and versions, computed once by Initialize from the
    /// executable that holds this class and the user's local application data.
    /// </summary>
    public static class ApplicationConstants
    {
        private const string ConfigurationPathVariable = "SELDANIX_CONFIGURATION_PATH";

        public static string AppPath { get; private set; }
        public static string AppDirectory { get; private set; }
        public static string AppFileName { get; private set; }
        public static string AppName { get; private set; }
        public static string AppShortcut { get; private set; }
        public static Version AppVersion { get; private set; }
        public static FileVersionInfo AppFileVersion { get; private set; }
        public static string ProductVersion { get; private set; }
        public static string BaseDataPath { get; private set; }
        public static string BaseLogPath { get; private set; }
        public static string BaseResourcePath { get; private set; }
        public static string CrashDumpPath { get; private set; }

        /// <summary>
        /// The enterprise configuration file, or null when none is set.
        /// </summary>
        public static string SeldaNixConfigurationPath { get; private set; }

        public static void Initialize()
        {
            if (AppPath != null)
            {
                return;
            }

            var assembly = typeof(ApplicationConstants).Assembly;
            AppDirectory = Path.GetDirectoryName(assembly.Location);
            AppFileName = Path.GetFileName(assembly.Location);
            // For a location of C:\Apps\Tool.exe, AppDirectory is C:\Apps, AppFileName is
            // Tool.exe, AppName is Tool and AppShortcut is Tool.lnk.
            AppName = Path.GetFileNameWithoutExtension(assembly.Location);
            AppShortcut = $"{AppName}.lnk";
            AppVersion = assembly.GetName().Version;
            AppFileVersion = FileVersionInfo.GetVersionInfo(assembly.Location);
            ProductVersion = AppFileVersion.ProductVersion;

            // Data, logs and crash dumps sit under a folder named after AppName. Only the data
            // folder is created here. A failure to create it is not raised, because
            // CheckDirectoryExists returns false instead of throwing.
            var userDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppName);
            BaseDataPath = Path.Combine(userDataPath, "Data");
            FileUtilities.CheckDirectoryExists(BaseDataPath, true);
            BaseLogPath = Path.Combine(userDataPath, "Logs");
            CrashDumpPath = Path.Combine(userDataPath, "Crash");
            // Resources come from a ReactAssets folder next to the executable, not from the user
            // folder.
            BaseResourcePath = Path.Combine(AppDirectory, "ReactAssets");
            // Null when the variable is not set.
            SeldaNixConfigurationPath = Environment.GetEnvironmentVariable(ConfigurationPathVariable);
            // Assigned only after every other value, because Initialize treats a non-null AppPath
            // as a finished run.
            AppPath = assembly.Location;
        }
    }
}
