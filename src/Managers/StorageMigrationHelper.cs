using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SeldaNix.Common.App.Config;
using SeldaNix.Common.Utilities;
using SeldaNix.Logging.Interfaces;

namespace SeldaNix.Managers
{
    /// <summary>
    /// AppData migration helper (works on a new update)
    /// </summary>
    internal class StorageMigrationHelper
    {
        private static readonly ILogger Logger = new SeldaNix.Logging.LazyLogger(nameof(StorageMigrationHelper));

        /// <summary>
        /// These are set once by the static constructor. If it fails they remain null, and the path
        /// calls below throw; MigrateStorage catches that.
        /// </summary>
        private static readonly string _currentVersion;
        private static readonly string _storagePath;

        /// <summary>
        /// Initializes the <see cref="StorageMigrationHelper"/> class.
        /// </summary>
        static StorageMigrationHelper()
        {
            try
            {
                _currentVersion = ApplicationConstants.ProductVersion;
                _storagePath = ApplicationConstants.BaseDataPath;
                if (string.IsNullOrEmpty(_storagePath))
                {
                    Logger.Error("Failed to get application data path for storage migration");
                    return;
                }

                Logger.Info($"StoragePath {_storagePath}, Version: {_currentVersion}");
            }
            catch (Exception exception)
            {
                Logger.Error($"Cannot get storage location {exception}");
            }
        }

        /// <summary>
        /// Determines whether [is migration required] [the specified current version].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is migration required] [the specified current version]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsMigrationRequired()
        {
            return !Directory.Exists(Path.Combine(_storagePath, _currentVersion));
        }

        /// <summary>
        /// Perform migration of previously saved AppData
        /// </summary>
        /// <returns>true if migration successfully completed</returns>
        public static bool Migrate()
        {
            try
            {
                var folders = Directory.EnumerateDirectories(_storagePath)
                .Select(x =>
                {
                    try
                    {
                        // Data folders are named by version, such as "1.3.0".
                        return new Version(Path.GetFileName(x));
                    }
                    catch (Exception)
                    {
                        // A name that is not a version, such as "logs.old", counts as 0.0.0. It
                        // therefore never wins as the source while any real version folder exists.
                        return new Version("0.0.0");
                    }
                });

                // Max over an empty sequence of Version returns null. That case is handled by the
                // check below.
                Version previousFolder = folders.Max();
                Version currentNuGetVersion = new Version(_currentVersion);

                // A newest folder equal to or newer than this version leaves nothing to copy. This
                // is still reported as success.
                if ((previousFolder == null) ||
                    (previousFolder.CompareTo(currentNuGetVersion) >= 0))
                {
                    Logger.Error($"Cannot perform storage migration, previous folder is not found or this version is older");
                    return true;
                }

                string destFolder = Path.Combine(_storagePath, _currentVersion);
                // The name is rebuilt from the parsed Version, so it must match the folder name
                // exactly.
                string sourceFolder = Path.Combine(_storagePath, previousFolder.ToString());

                // Copy data from previous storage
                FileUtilities.DirectoryCopy(sourceFolder, destFolder, true);

                // Try delete older folders 
                Task.Run(() =>
                {
                   // Example: with folders 1.2.0 and 1.3.0 and current version 1.4.0, 1.3.0 is
                   // copied to 1.4.0 and only 1.2.0 is deleted. The source folder is kept.
                   foreach (var folder in folders)
                       {
                           try
                           {
                               if ((folder != previousFolder) && (folder.CompareTo(currentNuGetVersion) != 0))
                               {
                                   Logger.Info($"Delete old folder: {folder}");
                                   Directory.Delete(Path.Combine(_storagePath, folder.ToString()), true);
                               }
                           }
                           catch (Exception exception)
                           {
                               Logger.Error($"Cannot delete storage folder: {folder}, Exception: {exception}");
                           }
                       }
                }).ConfigureAwait(false);

                // Returns without waiting for the deletions. Their failures are only logged.
                return true;
            }
            catch (Exception exception)
            {
                Logger.Error($"Cannot perform storage migration {exception}");
                return false;
            }
        }
    }
}
