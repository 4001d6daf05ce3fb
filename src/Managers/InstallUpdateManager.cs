namespace SeldaNix.Managers
{
    using System;
    using System.Configuration;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices.ComTypes;
    using System.Threading;
    using SeldaNix.Common;
    using SeldaNix.Common.Utilities;
    using SeldaNix.Logging.Interfaces;
    using SeldaNix.Updater.DTOs;
    using Microsoft.Win32;
    using Squirrel;
    using Squirrel.Shell;

    /// <summary>
    /// Handles Squirrel install and update events, keeps shortcuts and the Add/Remove Programs
    /// entry pointing at the current version, and runs settings and storage migration after an
    /// update.
    /// </summary>
    internal static class InstallUpdateManager
    {
        private static readonly ILogger Logger = new SeldaNix.Logging.LazyLogger(nameof(InstallUpdateManager));

        /// <summary>
        /// Get installer/updater settings asigned by the client
        /// </summary>
        public static InstallUpdateSettings Settings { get; private set; } 

        /// <summary>
        /// Check is current instance supports squirrel aware features 
        /// </summary>
        public static bool IsSquirrelAwareApp { get; private set; }

        /// <summary>
        /// Set installer/updater settings for current instance
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <exception cref="ArgumentNullException">Thrown in case if settings = null</exception>
        public static void SetSettings(InstallUpdateSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException(nameof(settings), "Failed to set installer/updater settings");
            }

            Settings = settings;
        }

        /// <summary>
        /// Run installer/updater cross-platform logic
        /// </summary>
        /// <param name="args">The arguments.</param>
        public static void Run(string[] args)
        {   
            try
            {
                // The update URL is empty. In this code the manager is only used to look up
                // shortcuts during the update event.
                using (var mgr = new UpdateManager(string.Empty))
                {
                    // This is set only once the UpdateManager has been constructed. If
                    // construction throws, the flag stays false and RestartApp does nothing.
                    IsSquirrelAwareApp = true;
                    // Only the update event has a handler. Install, uninstall and first-run events
                    // are passed through with null callbacks.
                    SquirrelAwareApp.HandleEvents(
                        onInitialInstall: null,
                        onAppUpdate: v =>
                        {
                            Logger.Info($"Post-update to verion {v} is started");
                            // Shortcut and ARP updates each catch and log their own errors, so a
                            // failure in one does not stop the other.
                            UpdateShortcut(mgr);
                            UpdateArp(v.ToString());
                        },
                        onAppUninstall: null,
                        onFirstRun: null);
                }
            }
            catch (Exception)
            {
                // ignored: OS only event, squirrel does not export it's event types
            }
        }

        //
        // Following methods were added to work around incorrect squirrel.dll 1.5.2 behavior:
        // Problem: shortcut is not updated at the right moment of time
        //
        #region Workaround Squirrel 1.5 shortcut isssue

        /// <summary>
        /// Check if app was launched with special flag.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns>true - when app is launching after update</returns>
        public static bool IsFirstRun(string[] args)
        {
            // This is a substring match, so any argument containing the flag counts. An empty
            // array returns false.
            string arg = args.FirstOrDefault(key => key.Contains("--squirrel-firstrun"));
            return !string.IsNullOrEmpty(arg);
        }

        /// <summary>
        /// Migrate application settings, on any error this method return false.
        /// </summary>
        /// <returns></returns>
        public static bool MigrateApplicationSettings()
        {
            CheckSettings();

            // Item1 is the success flag and Item2 the error text. The text is logged only on
            // failure.
            Tuple<bool, string> resultCode = AppSettings.MigrateApplicationSettings(Properties.Settings.Default);
            if (!resultCode.Item1)
            {
                Logger.Error(resultCode.Item2);
            }

            return resultCode.Item1;
        }

        /// <summary>
        /// Perform Storage migration (non-blocking operation).
        /// </summary>
        /// <returns>true if storage was migrated or it is not required</returns>
        public static bool MigrateStorage()
        {
            try
            {
                // Migration runs only while no folder named after the current version exists.
                // After the first successful migration this is just a directory check.
                if (StorageMigrationHelper.IsMigrationRequired())
                {
                    return StorageMigrationHelper.Migrate();
                }

                return true;
            }
            catch (Exception exception)
            {
                Logger.Error($"Cannot perform storage migration, error: {exception}");
                return false;
            }
        }

        /// <summary>
        /// Restart application (valid only - if Squirrel aware)
        /// </summary>
        public static void RestartApp()
        {
            if (IsSquirrelAwareApp)
            {
                // Blocks the calling thread for a fixed 5 seconds before Squirrel restarts the
                // app.
                Thread.Sleep(5000);
                UpdateManager.RestartApp();
            }

            // otherwise do nothing (User can re-/start app in any possible way
        }

        /// <summary>
        /// Delete a corrupted user settings file.
        /// </summary>
        /// <returns>true in case if user settings has been reset</returns>
        private static bool CheckSettings()
        {
            bool result = false;
            try
            {
                // Opening the per-user configuration forces it to be parsed. A corrupt file
                // surfaces as ConfigurationErrorsException carrying the file name, either directly
                // or on the inner exception.
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            }
            catch (ConfigurationErrorsException exception)
            {
                string configPath = string.Empty;
                if (!string.IsNullOrEmpty(exception.Filename))
                {
                    configPath = exception.Filename;
                }
                else if (exception.InnerException is ConfigurationErrorsException innerException &&
                         !string.IsNullOrEmpty(innerException.Filename))
                {
                    configPath = innerException.Filename;
                }

                if (!string.IsNullOrEmpty(configPath) && File.Exists(configPath))
                {
                    var info = new FileInfo(configPath);
                    if (info.Directory == null)
                    {
                        Logger.Error("Configuration directory is not found");
                        throw new DirectoryNotFoundException("Configuration directory is not found");
                    }

                    // The watcher is created before the delete. If the file still exists right
                    // after File.Delete, the code waits until it is gone, checking again each
                    // second so that a deletion reported before the wait began is not missed.
                    using (var watcher = new FileSystemWatcher(info.Directory.FullName, info.Name))
                    {
                        File.Delete(configPath);
                        result = true;

                        while (File.Exists(configPath))
                        {
                            watcher.WaitForChanged(WatcherChangeTypes.Deleted, 1000);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Change current shortcuts to point to current executable.
        /// </summary>
        private static void UpdateShortcut(UpdateManager updateManager)
        {
            try
            {
                Logger.Info($"Update shortcut(s).");

                // Only the first desktop shortcut found is used as a template. It is written back
                // to both the desktop and Start Menu paths.
                var primaryShortcut = updateManager.GetShortcutsForExecutable(Settings.AppName, ShortcutLocation.Desktop);
                if (primaryShortcut.Count > 0)
                {
                    var enumerator = primaryShortcut.GetEnumerator();
                    enumerator.MoveNext();
                    var shortcut = enumerator.Current.Value;
                    // Description and working directory are cleared before the template is saved.
                    shortcut.Description = string.Empty;
                    shortcut.WorkingDirectory = string.Empty;
                    // With update set to true, only shortcut files that already exist are
                    // overwritten. Missing shortcuts are not created.
                    SaveShortcut(shortcut, ShortcutLocation.Desktop, true);
                    SaveShortcut(shortcut, ShortcutLocation.StartMenu, true);
                }
                else
                {
                    Logger.Error($"Skip update shortcuts, reason: cannot obtain shortcut's info for {Settings.AppName}");
                }
            }
            catch (Exception exception)
            {
                Logger.Error($"Cannot update shortcut(s): {exception}");
            }
        }

        /// <summary>
        /// Update ARP entry to for uninstall purposes.
        /// </summary>
        /// <param name="version">The version.</param>
        private static void UpdateArp(string version)
        {   
            try
            {
                Logger.Info("Updating Add/Remove Program (ARP) entry");
                const string uninstallRoot =
                    @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
                // The root is opened read-only. Each entry below is reopened writable to change
                // its values.
                using (RegistryKey uninstallSubKey = Registry.CurrentUser.OpenSubKey(uninstallRoot))
                {
                    var subkeys = uninstallSubKey?.GetSubKeyNames();
                    if (subkeys == null)
                    {
                        Logger.Error("Uninstall store is empty");
                        return;
                    }

                    foreach (var keyName in subkeys)
                    {
                        using (RegistryKey key = Registry.CurrentUser.OpenSubKey(uninstallRoot + keyName, true))
                        {
                            // Entries without a BundleUpgradeCode value are skipped.
                            var upgradeCodes = (string[]) key?.GetValue("BundleUpgradeCode");
                            if (upgradeCodes == null)
                            {
                                continue;
                            }

                            foreach (var code in upgradeCodes)
                            {
                                // A substring match on the configured upgrade code. Only the first
                                // matching entry is changed, then the method returns.
                                if (code.Contains(Settings.AppUpgradeCode))
                                {
                                    Logger.Info($"ARP entry was found, update version: {version}");
                                    key.SetValue("DisplayVersion", version);

                                    string iconFileName = Settings.AppPath;
                                    if (!string.IsNullOrEmpty(iconFileName))
                                    {
                                        Logger.Info($"ARP entry was found, update icon to: {iconFileName},0");
                                        // The ",0" suffix selects the first icon resource in the
                                        // file.
                                        key.SetValue("DisplayIcon", $"{iconFileName},0");
                                    }
                                    else
                                    {
                                        Logger.Error("App path was not obtained, ARP Icon has not been changed.");
                                    }

                                    return;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Logger.Error($"Cannot update ARP entry(s): {exception}");
            }
        }

        /// <summary>
        /// Save shortcut to file.
        /// </summary>
        /// <param name="shortcut">The shortcut.</param>
        /// <param name="location">The location.</param>
        /// <param name="update">if set to <c>true</c> [update].</param>
        private static void SaveShortcut(ShellLink shortcut, ShortcutLocation location, bool update = true)
        {
            string fileName = GetFullPathTo(location);
            if (string.IsNullOrEmpty(fileName))
            {
                Logger.Error($"Cannot get absolute path to {location}, shortcut not created...");
            }

            // In update mode a missing target file means the user removed that shortcut, so it is
            // left absent.
            if (update && !File.Exists(fileName))
            {
                Logger.Debug("Shortcut does not exists, updateOnly mode detected - exit");
                return;
            }

            Logger.Info($"Updating shortcut {fileName}...");
            shortcut.Save(fileName);
        }

        /// <summary>
        /// Get full path to shortcut
        /// </summary>
        /// <param name="location">The location.</param>
        /// <returns>absolute path to</returns>
        private static string GetFullPathTo(ShortcutLocation location)
        {
            // Unknown locations map to an empty path.
            switch (location)
            {
                case ShortcutLocation.Desktop:
                    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), Settings.AppShortcut);
                case ShortcutLocation.StartMenu:
                    // Resolves to the Start Menu "Programs" subfolder, not the Start Menu root.
                    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), "Programs", Settings.AppShortcut);
                case ShortcutLocation.Startup:
                    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Startup), Settings.AppShortcut);
                default:
                    return string.Empty;
            }
        }
        #endregion
    }
}
