/*
 * Hosts the WPF application object for the process. OnStartup logs startup details, moves the
 * working directory to the application folder, builds the exception, application and command-line
 * managers, starts the detector process in the background, and runs a bootstrapper that receives
 * the logger manager, all three managers and the startup arguments. Any exception during that
 * sequence is reported, shown in a message box and ends the process with the unhandled-exception
 * exit code. Later launches reach this instance through OnSecondInstanceSignalReceived, which
 * raises the shell window and passes the arguments to the command-line manager on a worker thread.
 * OnExit disposes the bootstrapper and then the exception manager before logging shutdown.
 */
using SeldaNix.ApplicationCore.DTOs;
using SeldaNix.ApplicationCore.Interfaces;
using SeldaNix.ApplicationCore.Managers;
using SeldaNix.ApplicationCore.Utilities;
using SeldaNix.Bootstrapper;
using SeldaNix.Common.App.Config;
using SeldaNix.Common.Interfaces;
using SeldaNix.Diagnostics.Interfaces;
using SeldaNix.DTOs;
using SeldaNix.Exceptions;
using SeldaNix.Interfaces;
using SeldaNix.Logging;
using SeldaNix.Logging.Interfaces;
using SeldaNix.Managers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace SeldaNix
{
    public partial class App : ISingleInstanceApp
    {
        /// <summary>
        /// Required by the constructor and only passed on to the bootstrapper; this class writes
        /// its own log lines through the logger field instead.
        /// </summary>
        private readonly ILoggerManager loggerManager;
        private readonly ILogger logger = new LazyLogger<App>();

        /// <summary>
        /// These four are assigned during OnStartup and stay null if startup throws first, which is
        /// why ActivateInstance, ProcessSecondInstanceData and OnExit check them before use.
        /// </summary>
        private ApplicationManager applicationManager;
        private IExceptionManager exceptionManager;
        private ICommandLineManager commandLineManager;
        private BlueBootstrapper bootstrapper;

        // Overrides (from app config file)
        private bool isAppVersionOverridden;
        /// <summary>
        /// Set to true only inside GetLocale and GetLanguage when the settings ask for an override;
        /// GetLocalizationDetails reads each flag right after the call that may set it.
        /// </summary>
        private bool isLocaleOverridden;
        private bool isLanguageOverridden;     

        public App(ILoggerManager loggerManager)
        {
            if (loggerManager == null)
            {
                throw new ArgumentNullException(nameof(loggerManager), "Failed to create application object");
            }

            this.loggerManager = loggerManager;
        }

        /// <summary>
        /// Called when a later launch signals this instance. Always returns true; the window is
        /// brought forward, then the arguments are handed on.
        /// </summary>
        public bool OnSecondInstanceSignalReceived(IList<string> args)
        {
            // Activation comes first so the existing window is in front before any argument
            // processing begins; the return value is true whether or not a shell exists or any
            // arguments arrived.
            ActivateInstance();
            ProcessSecondInstanceData(args);
            return true;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Runs outside the try block; PrintApplicationInfo catches its own failures, so
            // logging problems cannot stop startup.
            LogApplicationStartup();

            // The process ends when the shell window closes, not when the last open window closes.
            ShutdownMode = ShutdownMode.OnMainWindowClose;

            try
            {
                // Done before the managers are built, so relative paths used later resolve against
                // the application folder.
                SynchronizeWorkingDirectory();

                // Must come before LaunchDetector, whose background task reads
                // applicationManager.AppDirectory.
                InitializeCollaborators(e.Args);

                // Returns without waiting; the search for and launch of the detector run on a
                // thread-pool task.
                LaunchDetector();

                bootstrapper = new BlueBootstrapper(loggerManager,
                    applicationManager,
                    exceptionManager,
                    commandLineManager);

                // The bootstrapper gets the raw startup arguments as well as the command-line
                // manager built from the same array.
                bootstrapper.Run(e.Args);
            }
            catch (Exception ex)
            {
                // HandleException ends the process through EntryPoint.ExitApplication, so
                // OnStartup never returns normally after a failure here.
                HandleException(ex);
            }
        }

        protected override async void OnExit(ExitEventArgs e)
        {
            logger.Info($"Application is shutting down with exit code [{e.ApplicationExitCode}]...");

            // Null when startup failed before the bootstrapper was created.
            if (bootstrapper != null)
            {
                logger.Info($"Application is disposing bootstrapper...);");
                // ConfigureAwait(true) brings the rest of OnExit, including base.OnExit, back onto
                // the UI dispatcher context.
                await bootstrapper.DisposeAsync().ConfigureAwait(true);
                logger.Info($"Application has disposed bootstrapper...");
            }

            // Disposed after the bootstrapper, which was handed this manager when it was
            // constructed.
            exceptionManager?.Dispose();
            LogApplicationExit();

            base.OnExit(e);
        }

        /// <summary>
        /// Makes the current directory match ApplicationConstants.AppDirectory; if either the
        /// application location or the working directory comes back empty, only an error is logged
        /// and the directory is left as it is.
        /// </summary>
        private void SynchronizeWorkingDirectory()
        {
            var appLocation = ApplicationConstants.AppDirectory;
            if (string.IsNullOrEmpty(appLocation))
            {
                logger.Error("Failed to get application location...");
                return;
            }

            var appWorkingDir = Directory.GetCurrentDirectory();
            if (string.IsNullOrEmpty(appWorkingDir))
            {
                logger.Error("Failed to get current working directory...");
                return;
            }

            // The comparison is ordinal and ignores case, so C:\App and c:\app count as equal and
            // nothing changes, while C:\App and C:\App\ differ and trigger the switch.
            if (0 == String.Compare(appLocation, appWorkingDir, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            logger.Warn($"Application location [{appLocation}] and current working directory [{appWorkingDir}] are not the same...");

            Directory.SetCurrentDirectory(appLocation);

            // Read back so the log shows the directory actually in effect after the change.
            appWorkingDir = Directory.GetCurrentDirectory();
            logger.Info($"Current working directory is now {appWorkingDir}");
        }

        /// <summary>
        /// Does nothing until the bootstrapper exists and exposes a shell; the shell is cast to a
        /// WPF Window, so a shell of any other type makes the cast throw.
        /// </summary>
        private void ActivateInstance()
        {
            var shell = bootstrapper?.Shell;
            if (shell == null)
            {
                return;
            }

            var shellWindow = (Window)shell;
            // A minimized window is restored to Normal before activation; a maximized window keeps
            // its state.
            if (shellWindow.WindowState == WindowState.Minimized)
            {
                shellWindow.WindowState = WindowState.Normal;
            }

            // Set unconditionally, so a shell that had been removed from the taskbar shows there
            // again.
            shellWindow.ShowInTaskbar = true;
            shellWindow.Activate();
        }

        private void ProcessSecondInstanceData(IList<string> args)
        {
            if (args == null || args.Count == 0)
            {
                return;
            }

            // Null or empty lists were dropped above; otherwise the list is logged comma-joined,
            // e.g. the arguments /open and file.txt log as /open,file.txt.
            var argsString = string.Join(",", args);
            logger.Info($"Application received the following data from another instance [{argsString}]...");

            if (commandLineManager != null)
            {
                // Handed to a thread-pool task so the signal handler returns without waiting for
                // command-line processing to finish.
                Task.Run(() => 
                {
                    commandLineManager.ProcessCommandLineArgs(args);
                });
            }           
        }

        /// <summary>
        /// Starts SeldaNix.Detector.exe from the application directory unless a process with that
        /// name is already running or the file is missing; every outcome, including a failed start,
        /// is only logged.
        /// </summary>
        private void LaunchDetector()
        {
            Task.Run(() =>
            { 
                logger.Info("Start searching for running SeldaNix.Detector process...");

                var processes = Process.GetProcessesByName("SeldaNix.Detector");
                // The Process objects are disposed at once; only the array length is used
                // afterwards.
                foreach (var process in processes)
                {
                    process.Dispose();
                }

                if (processes.Length > 0)
                {
                    logger.Info("SeldaNix.Detector process found.");
                    return;
                }

                logger.Info("SeldaNix.Detector process not found.");

                string detectorAppExe = Path.Combine(applicationManager.AppDirectory, "SeldaNix.Detector.exe");
                logger.Info($"SeldaNix.Detector.exe path is {detectorAppExe}");

                if (!File.Exists(detectorAppExe))
                {
                    logger.Info("SeldaNix.Detector.exe file not found.");
                }
                else
                {
                    logger.Info("Starting SeldaNix.Detector process.");
                    try
                    {
                        // The handle to the new process is not kept; Process.Start can return
                        // null, hence the conditional dispose.
                        Process.Start(detectorAppExe)?.Dispose();
                        logger.Info("SeldaNix.Detector process started.");
                    }
                    catch (Exception ex)
                    {
                        logger.Info($"Failed to start detector service - {ex.Message}");
                    }
                    
                }
            });
        }


        /// <summary>
        /// Order is required: InitializeApplicationManager reads exceptionManager.CrashesCount, so
        /// the exception manager must already exist.
        /// </summary>
        private void InitializeCollaborators(string[] args)
        {
            InitializeExceptionManager();
            InitializeApplicationManager();
            InitializeCommandLineManager(args);
        }

        private Version GetAppVersion() => ApplicationConstants.AppVersion;

        /// <summary>
        /// When the OverrideLocale setting is on, builds a culture from OverrideLocaleValue,
        /// applies it to the current thread's formatting culture and records the override;
        /// otherwise the current culture is returned untouched. An unknown culture name makes the
        /// CultureInfo constructor throw, which aborts startup through OnStartup's catch.
        /// </summary>
        private CultureInfo GetLocale()
        {
            if (SeldaNix.Properties.Settings.Default.OverrideLocale)
            {
                isLocaleOverridden = true;

                var overrideLocale = new CultureInfo(SeldaNix.Properties.Settings.Default.OverrideLocaleValue);
                // Only the calling thread's culture changes; the process-wide default thread
                // culture is left alone.
                Thread.CurrentThread.CurrentCulture = overrideLocale;

                return overrideLocale;
            }

            return CultureInfo.CurrentCulture;
        }

        /// <summary>
        /// Same scheme as GetLocale, but for the UI culture, driven by OverrideLanguage and
        /// OverrideLanguageValue.
        /// </summary>
        private CultureInfo GetLanguage()
        {
            if (SeldaNix.Properties.Settings.Default.OverrideLanguage)
            {
                isLanguageOverridden = true;

                var overrideLanguage = new CultureInfo(SeldaNix.Properties.Settings.Default.OverrideLanguageValue);
                Thread.CurrentThread.CurrentUICulture = overrideLanguage;

                return overrideLanguage;
            }

            return CultureInfo.CurrentUICulture;
        }

        private LocalizationDetails GetLocalizationDetails()
        {
            var localizationDetailsBuilder = new LocalizationDetailsBuilder();
            // Each override flag is passed after its Get call, because that call is what sets the
            // flag.
            localizationDetailsBuilder.SetLocale(GetLocale());
            localizationDetailsBuilder.SetLocaleOverridden(isLocaleOverridden);
            localizationDetailsBuilder.SetLanguage(GetLanguage());
            localizationDetailsBuilder.SetLanguageOverridden(isLanguageOverridden);

            return localizationDetailsBuilder.Build();
        }

        private ApplicationDetails GetAppDetails()
        {
            var appDetailBuilder = new ApplicationDetailsBuilder();
            appDetailBuilder.SetAppId(Process.GetCurrentProcess().Id);
            appDetailBuilder.SetAppPath(ApplicationConstants.AppPath);
            appDetailBuilder.SetAppDataPath(ApplicationConstants.BaseDataPath);
            appDetailBuilder.SetAppLogPath(ApplicationConstants.BaseLogPath);
            appDetailBuilder.SetAppResourcePath(ApplicationConstants.BaseResourcePath);
            appDetailBuilder.SetAppVersion(GetAppVersion());
            // isAppVersionOverridden is never set in this class, so this always passes false.
            appDetailBuilder.SetAppVersionOverridden(isAppVersionOverridden);
            appDetailBuilder.SetLocalizationDetails(GetLocalizationDetails());
            // Bundle mode is fixed at true, in line with AppReactNativeHost, whose IsBundled also
            // always returns true.
            appDetailBuilder.SetIsBundleMode(true);

            return appDetailBuilder.Build();
        }

        private void InitializeApplicationManager()
        {
            var appDetails = GetAppDetails();

            // The application manager is given this App object and starts with the exception
            // manager's crash count.
            applicationManager = new ApplicationManager(this, appDetails)
            {
                CrashesCount = exceptionManager.CrashesCount
            };

            // Both actions queue Shutdown on the UI dispatcher, so callers on any thread return
            // without waiting; restartParams is not read, and the RestartRequested exit code is
            // what makes Main relaunch the application.
            applicationManager.SetRestartAction((restartParams) =>
            {
                Dispatcher.InvokeAsync(() =>
                {
                    Shutdown((int)ApplicationExitCode.RestartRequested);
                });
            });

            applicationManager.SetShutdownAction((shutdownParams) =>
            {
                Dispatcher.InvokeAsync(() =>
                {
                    // A null shutdownParams, or a null ExitCode, means a normal exit.
                    var exitCode = shutdownParams?.ExitCode ?? ApplicationExitCode.Normal;
                    Shutdown((int)exitCode);
                });
            });

            logger.Info($"Application Id: {appDetails.AppId}");
            logger.Info($"Application Path: {appDetails.AppPath}");
            // The bracketed value is the version-override flag.
            logger.Info($"Application Version: {appDetails.AppVersion} [{appDetails.IsAppVersionOverride}]");
            logger.Info($"Application Base Data Path: {appDetails.DataPath}");
            logger.Info($"Application Base Log Path: {appDetails.LogPath}");
            logger.Info($"Application Base Resource Path: {appDetails.ResourcePath}");
        }

        private void InitializeExceptionManager()
        {
            exceptionManager = new HockeyExceptionManager(true);
        }

        private void InitializeCommandLineManager(string[] args)
        {
            commandLineManager = new CommandLineManager(args);
        }

        private void HandleException(Exception ex)
        {
            // A null exception is ignored, so no message is shown and the process keeps running.
            if (ex == null)
            {
                return;
            }
            
            // Reports to the exception manager when it exists, then shows a blocking message box;
            // the process ends only after the user closes it.
            exceptionManager?.HandleNativeException(ex);
            ShowExceptionMessage(ex);

            // Ensure app exists...
            EntryPoint.ExitApplication((int)ApplicationExitCode.UnhandledException);
        }

        private void ShowExceptionMessage(Exception ex)
        {
            string message;

            // Bundle problems raised by AppReactNativeHost get their own message; every other
            // exception type gets the generic one.
            if (ex is ApplicationBundleException)
            {
                message = SeldaNix.Properties.Resources.ApplicationBundleException;
            }
            else
            {
                message = SeldaNix.Properties.Resources.UnhandledException;
            }

            // The full exception text, including the stack trace, goes only to the log; the user
            // sees just the resource string.
            logger.Error($"An application exception occurred\n\r{ex}");
            MessageBox.Show(message, "Exception", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private void LogApplicationStartup()
        {
            logger.Info("Application is now running...");
            PrintApplicationInfo();
        }

        private void LogApplicationExit()
        {          
            logger.Info("Application is now shutdown...");
        }

        private void PrintApplicationInfo()
        {
            try
            {
                var fileVersionInfo = ApplicationConstants.AppFileVersion;

                var localAppDataPath = Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                var productLocation = fileVersionInfo.FileName.Contains(localAppDataPath)
                    ? fileVersionInfo.FileName.Replace(localAppDataPath, "%LOCALAPPDATA%")
                    : fileVersionInfo.FileName;

                var currentWorkingDirectory = Directory.GetCurrentDirectory();
                logger.Info($"Application Path: [{productLocation}]");
                logger.Info($"Current Working Directory: [{currentWorkingDirectory}]");

                logger.Info($"Product Name: [{fileVersionInfo.ProductName}]");
                logger.Info($"Product Version: [{fileVersionInfo.ProductVersion}]");

                var codePushKey = SeldaNix.Properties.Settings.Default.CodePushKey;
                var hockeyAppKey = SeldaNix.Properties.Settings.Default.HockeyAppKey;

                // Only whether each key is empty gets logged, never the key value itself.
                var codePushKeyState = string.IsNullOrEmpty(codePushKey) ? "not set" : "set";
                var hockeyAppKeyState = string.IsNullOrEmpty(hockeyAppKey) ? "not set" : "set";

                logger.Info($"Application Keys: CP={codePushKeyState}, HA={hockeyAppKeyState}");

            }
            catch (Exception ex)
            {
                // Any failure while gathering this information is logged and swallowed so startup
                // continues.
                logger.Error($"Failed to log all application data - {ex}");
            }
        }
    }
}
