// Stand-in for Squirrel (install/update framework): a local update manager with no network access.
namespace Squirrel
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Reflection;
    using Squirrel.Shell;

    /// <summary>
    /// Finds the app's shortcuts and restarts the app.
    /// </summary>
    public sealed class UpdateManager : IDisposable
    {
        private readonly string urlOrPath;

        /// <summary>
        /// Keeps the update source.
        /// </summary>
        public UpdateManager(string urlOrPath)
        {
            this.urlOrPath = urlOrPath;
        }

        /// <summary>
        /// Starts the current executable again and exits this process.
        /// </summary>
        public static void RestartApp()
        {
            Process.Start(Assembly.GetEntryAssembly().Location);
            Environment.Exit(0);
        }

        /// <summary>
        /// Finds the first shortcut to the executable in each requested location.
        /// </summary>
        public Dictionary<ShortcutLocation, ShellLink> GetShortcutsForExecutable(string exeName, ShortcutLocation locations)
        {
            var result = new Dictionary<ShortcutLocation, ShellLink>();
            foreach (var location in new[] { ShortcutLocation.Desktop, ShortcutLocation.StartMenu, ShortcutLocation.Startup })
            {
                string folder = GetFolder(location);
                if ((locations & location) == 0 || !Directory.Exists(folder))
                {
                    continue;
                }

                foreach (var file in Directory.GetFiles(folder, "*.lnk"))
                {
                    ShellLink link;
                    try
                    {
                        link = ShellLink.Load(file);
                    }
                    catch (IOException)
                    {
                        continue;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        continue;
                    }

                    if (string.Equals(Path.GetFileName(link.Target), exeName, StringComparison.OrdinalIgnoreCase))
                    {
                        result[location] = link;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Does nothing.
        /// </summary>
        public void Dispose()
        {
        }

        private static string GetFolder(ShortcutLocation location)
        {
            switch (location)
            {
                case ShortcutLocation.Desktop:
                    return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                case ShortcutLocation.StartMenu:
                    return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.StartMenu), "Programs");
                default:
                    return Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            }
        }
    }
}
