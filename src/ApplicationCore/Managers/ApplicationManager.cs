/*
 * Holds the checked application object and details, and forwards restart and shutdown requests to
 * actions that the host registers later. Until SetRestartAction or SetShutdownAction is called,
 * the matching request does nothing. Each setter replaces the earlier action.
 */
using System;
using System.IO;
using System.Windows;
using SeldaNix.ApplicationCore.DTOs;
using SeldaNix.ApplicationCore.Interfaces;

namespace SeldaNix.ApplicationCore.Managers
{
    /// <summary>
    /// The application's details, and the restart and shutdown requests that the actions set by
    /// the application carry out.
    /// </summary>
    public class ApplicationManager : IApplicationManager
    {
        /// <summary>
        /// Null until the host sets it, and read again on every Restart call.
        /// </summary>
        private Action<RestartParams> restartAction;
        private Action<ShutdownParams> shutdownAction;

        public ApplicationManager(Application application, ApplicationDetails appDetails)
        {
            // Both arguments are checked here, so Application and AppDetails are never null
            // afterwards.
            if (application == null)
            {
                throw new ArgumentNullException(nameof(application), "Failed to create application manager");
            }

            Application = application;

            if (appDetails == null)
            {
                throw new ArgumentNullException(nameof(appDetails), "Failed to create application manager");
            }

            AppDetails = appDetails;
        }

        public Application Application { get; }

        public ApplicationDetails AppDetails { get; }

        /// <summary>
        /// Worked out on each read. For an AppPath of C:\Apps\Tool.exe it gives C:\Apps, and for a
        /// null AppPath it gives null.
        /// </summary>
        public string AppDirectory => Path.GetDirectoryName(AppDetails.AppPath);

        /// <summary>
        /// Callers of this class can set it, but the interface only lets them read it.
        /// </summary>
        public int CrashesCount { get; set; }

        public void SetRestartAction(Action<RestartParams> action) => restartAction = action;

        public void SetShutdownAction(Action<ShutdownParams> action) => shutdownAction = action;

        /// <summary>
        /// The null-conditional call makes a request sent before registration do nothing.
        /// </summary>
        public void Restart(RestartParams restartParams) => restartAction?.Invoke(restartParams);

        public void Shutdown(ShutdownParams shutdownParams) => shutdownAction?.Invoke(shutdownParams);
    }
}
