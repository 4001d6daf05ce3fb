/*
 * Provides the process entry point and the logging and exit handling around the WPF application.
 * The static constructor prepares application constants, the logger manager and the install/update
 * settings before Main runs. Main then runs pre-launch checks, claims single-instance ownership,
 * installs the domain exception handler, takes a named mutex, migrates storage and settings, and
 * only then creates and runs App; a failure at any of these steps ends the process through
 * ExitApplication with an exit code specific to that step. Once the app returns, the
 * single-instance state, the mutex and the logger are released, and a RestartRequested exit code
 * triggers a relaunch.
 */
using SeldaNix.Common.App.Config;
using SeldaNix.Diagnostics.Managers;
using SeldaNix.DTOs;
using SeldaNix.Logging.Interfaces;
using SeldaNix.Managers;
using SeldaNix.Updater.DTOs;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace SeldaNix
{
    public sealed class EntryPoint
    {
        /// <summary>
        /// Created in the static constructor and set to null by DestroyLoggerManager together with
        /// Logger, so neither may be used after Deinitialize.
        /// </summary>
        private static LoggerManager LoggerManager { get; set; }
        private static ILogger Logger { get; set; }

        /// <summary>
        /// Identifies this application to SingleInstance&lt;App&gt;; a later launch that finds the
        /// key already taken exits as a second instance.
        /// </summary>
        private const string SingleInstanceUniqueKey = "C81D4654-E94B-48E8-9055-08A69FF37DF0";

        // Mutex that is used for async jobs...
        private static Mutex asyncStorageMutex;

        /// <summary>
        /// Runs before Main, so the constants are ready before the logger and the install/update
        /// settings read them.
        /// </summary>
        static EntryPoint()
        {
            ApplicationConstants.Initialize();

            Initialize();
        }

        /// <summary>
        /// WPF requires its UI thread to run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            LogApplicationStart(args);

            // A very first run makes this return false, so the process exits without starting the
            // UI.
            if (!RunApplicationPreLaunchChecks(args))
            {
                Logger.Info(
                    "Application instance is exiting because a pre-launch check/condition has failed...");
                ExitApplication((int)ApplicationExitCode.ApplicationLaunchCheckFailure);
            }

            Logger.Info("Application instance is okay to launch...");

            if (!SingleInstance<App>.InitializeAsFirstInstance(SingleInstanceUniqueKey))
            {
                Logger.Info(
                    "Application instance is exiting because another instance is already running...");
                ExitApplication((int)ApplicationExitCode.ApplicationAlreadyRunning);
            }

            Logger.Info("Application instance is the first instance...");

            // Installed only after the single-instance check, so exceptions raised before this
            // line do not reach HandleException.
            AppDomain.CurrentDomain.UnhandledException += OnUnhandledException;

            // Waits up to 15 seconds for the mutex; a timeout exits with LocalStorageException.
            if (!InitializeAsyncStorageMutex())
            {
                Logger.Info(
                    "Application instance is exiting because the async storage mutex could not be obtained...");
                ExitApplication((int)ApplicationExitCode.LocalStorageException);
            }

            // Storage migration always runs; only the result of the settings migration decides
            // whether startup continues.
            if (!RunApplicationFirstInstanceChecks(args))
            {
                Logger.Info(
                    "Application instance is exiting because a first instance check/condition has failed...");
                ExitApplication((int)ApplicationExitCode.ApplicationStartupCheckFailure);
            }

            // Constructing App sets Application.Current, so the dispatcher handler can only be
            // attached after this line.
            var app = new App(LoggerManager);
            Application.Current.DispatcherUnhandledException += OnDispatcherUnhandledException;

            Logger.Info("Application is preparing to run...");

            // Loads the XAML-defined content before Run starts the dispatcher loop and raises
            // OnStartup.
            app.InitializeComponent();
            // Blocks until the application shuts down and returns the code passed to Shutdown.
            var exitCode = app.Run();

            SingleInstance<App>.Cleanup();
            Logger.Info("Application instance is exiting...");

            // Deinitialize releases the mutex again; that second call does nothing because the
            // field is already null.
            ReleaseAsyncStorageMutex();
            Deinitialize(exitCode);

            // Everything this instance held is released first, so the new one starts as the first
            // instance.
            if (exitCode == (int)ApplicationExitCode.RestartRequested)
            {
                InstallUpdateManager.RestartApp();
            }

            return exitCode;
        }

        /// <summary>
        /// Called from App as well as from Main; Environment.Exit does not return, so code after a
        /// call to this method never runs.
        /// </summary>
        public static void ExitApplication(int exitCode)
        {
            Deinitialize(exitCode);

            Environment.Exit(exitCode);
        }

        private static void Initialize()
        {
            InitializeLoggerManager();
            InitializeInstallerUpdater();
        }

        /// <summary>
        /// The mutex is released first, then the exit is logged, then the logger is destroyed,
        /// since nothing can be logged after DestroyLoggerManager.
        /// </summary>
        private static void Deinitialize(int exitCode)
        {
            ReleaseAsyncStorageMutex();
            LogApplicationExit(exitCode);
            DestroyLoggerManager();
        }

        private static bool RunApplicationPreLaunchChecks(string[] args)
        {
            if (InstallUpdateManager.IsFirstRun(args))
            {
                Logger.Info("Application instance is very first launch...");
                return false;
            }

            // Normal launches run the install/update handling here, before single-instance
            // ownership is checked.
            InstallUpdateManager.Run(args);
            return true;
        }

        private static bool RunApplicationFirstInstanceChecks(string[] args)
        {
            InstallUpdateManager.MigrateStorage();
            return InstallUpdateManager.MigrateApplicationSettings();
        }

        private static bool InitializeAsyncStorageMutex()
        {
            // Named, so separate processes share it; created without initial ownership and then
            // waited on.
            asyncStorageMutex = new Mutex(false, "986CAE46-F47F-4C93-9375-EB7DB4C1D149");
            try
            {
                if (asyncStorageMutex.WaitOne(TimeSpan.FromSeconds(15)))
                {
                    return true;
                }
            }
            catch (AbandonedMutexException)
            {
                // An instance that ended while holding the mutex has passed it on to this thread.
                return true;
            }

            // On timeout the handle is disposed and cleared, so a later ReleaseAsyncStorageMutex
            // does nothing.
            asyncStorageMutex.Dispose();
            asyncStorageMutex = null;
            return false;
        }

        private static void ReleaseAsyncStorageMutex()
        {
            try
            {
                asyncStorageMutex?.ReleaseMutex();
            }
            catch (ApplicationException)
            {
                // A crash handler on another thread does not own the mutex; the system releases it
                // as abandoned when the process exits.
            }
            // Disposal happens even when the release above failed.
            asyncStorageMutex?.Dispose();

            asyncStorageMutex = null;
        }

        private static void InitializeLoggerManager()
        {
            LoggerManager = new LoggerManager();

            var loggingConfiguration = new SeldaNix.Config.ApplicationLogConfiguration();
            LoggerManager.Initialize(loggingConfiguration);

            var appName = ApplicationConstants.AppName;
            // e.g. app name App and process id 1234 give the logger name App(1234), which keeps
            // log lines from concurrent processes apart.
            var componentName = $"{appName}({Process.GetCurrentProcess().Id})";

            Logger = LoggerManager.GetLogger(componentName);
        }

        private static void DestroyLoggerManager()
        {
            LoggerManager?.Dispose();
            LoggerManager = null;
            Logger = null;
        }

        private static void LogApplicationStart(string[] args)
        {
            Logger.Info(@"=============================================================================== ");
            Logger.Info(@"==================================== START ==================================== ");
            Logger.Info(@"=============================================================================== ");

            if (args != null && args.Length > 0)
            {
                var argsString = string.Join(",", args);
                Logger.Info($"Application instance is launching with arguments [{argsString}]...");
            }
            else
            {
                Logger.Info("Application instance is launching with no arguments...");
            }
        }

        private static void LogApplicationExit(int exitCode)
        {
            Logger.Info($"Application has exited with code [{exitCode}].");

            Logger.Info(@"=============================================================================== ");
            Logger.Info(@"===================================== END ===================================== ");
            Logger.Info(@"=============================================================================== ");
        }

        /// <summary>
        /// Shared by the domain and dispatcher handlers; it ends the process before the handler
        /// returns.
        /// </summary>
        private static void HandleException(Exception ex)
        {
            Logger.Error($"Application instance is exiting because of an unhandled exception\n\r{ex}");
            ExitApplication((int)ApplicationExitCode.UnhandledException);
        }

        // Application/Domain exceptions...
        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleException((Exception)e.ExceptionObject);
        }


        // User interface exceptions...
        private static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleException(e.Exception);
        }

        /// <summary>
        /// Runs from the static constructor, so these settings are in place before Main's
        /// pre-launch checks call InstallUpdateManager.
        /// </summary>
        private static void InitializeInstallerUpdater()
        {
            var settings = new InstallUpdateSettings
            {
                AppPath = ApplicationConstants.AppPath,
                AppName = ApplicationConstants.AppFileName,
                AppShortcut = ApplicationConstants.AppShortcut,
                AppUpgradeCode = SeldaNix.Config.InstallUpdateConfiguration.AppUpgradeCode
            };

            InstallUpdateManager.SetSettings(settings);
        }
    }
}
