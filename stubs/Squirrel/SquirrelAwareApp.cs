// Stand-in for Squirrel (install/update framework): dispatches the Squirrel command-line events.
namespace Squirrel
{
    using System;

    /// <summary>
    /// Handles the Squirrel events passed on the command line.
    /// </summary>
    public static class SquirrelAwareApp
    {
        /// <summary>
        /// Calls the callback that matches the process's Squirrel argument.
        /// </summary>
        public static void HandleEvents(
            Action<Version> onInitialInstall = null,
            Action<Version> onAppUpdate = null,
            Action<Version> onAppUninstall = null,
            Action onFirstRun = null)
        {
            string[] args = Environment.GetCommandLineArgs();
            for (int i = 1; i < args.Length; i++)
            {
                string version = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--squirrel-install":
                        onInitialInstall?.Invoke(new Version(version));
                        break;
                    case "--squirrel-updated":
                        onAppUpdate?.Invoke(new Version(version));
                        break;
                    case "--squirrel-uninstall":
                        onAppUninstall?.Invoke(new Version(version));
                        break;
                    case "--squirrel-firstrun":
                        onFirstRun?.Invoke();
                        break;
                }
            }
        }
    }
}
