/*
 * Starts a WPF desktop app that hosts a React Native UI, through a subclass of
 * ReactNativeBootstrapper that overrides the steps for the host, the shell window and the native
 * packages. The constructor checks four injected managers and builds the launch props once: app
 * details, system details, the high-contrast flag and a JSON config file read from disk.
 * CreateShell must run before ConfigureNativePackages, because it creates the window and shortcut
 * managers that the configure steps hand to packages. CreateNativePackages must also run first,
 * because each configure step looks its package up by type and throws if it is absent.
 * DisposeNativePackages releases the packages first and then the system and Redux recorder
 * managers created here.
 */
using System;
using System.Linq;
using System.Windows;
using System.IO;
using Newtonsoft.Json.Linq;
using SeldaNix.ReactExtensions;
using SeldaNix.DTOs;
using SeldaNix.Config;
using SeldaNix.Interfaces;
using SeldaNix.Managers;
using SeldaNix.ViewModels;
using SeldaNix.Logging;
using SeldaNix.Logging.Interfaces;
using SeldaNix.Diagnostics.Interfaces;
using SeldaNix.Diagnostics.Managers;
using SeldaNix.ApplicationCore.DTOs;
using SeldaNix.ApplicationCore.Interfaces;
using SeldaNix.ApplicationCore.Managers;
using SeldaNix.SendReportHandler.DTOs;

namespace SeldaNix.Bootstrapper
{
    /// <summary>
    /// The overrides below supply the host, shell and packages. Run forwards the command-line
    /// arguments together with the props built in the constructor.
    /// </summary>
    [SeldaNix.Logging.Attributes.Logger(Name = "Bootstrapper")]
    internal class BlueBootstrapper : ReactNativeBootstrapper
    {
        private readonly ILoggerManager loggerManager;
        private readonly ILoggerFacade loggerFacade;
        private readonly IApplicationManager applicationManager;
        private readonly IExceptionManager exceptionManager;
        private readonly ICommandLineManager commandLineManager;
        /// <summary>
        /// Built once in the constructor, so its values describe the state at construction. A later
        /// change to the high-contrast setting or the config file is not reflected.
        /// </summary>
        private readonly JObject initialProps;
        /// <summary>
        /// Null until CreateShell runs. Both ConfigureApplicationCorePackage and
        /// ConfigureAppUIPackage throw if it is still null, and both packages receive this same
        /// instance.
        /// </summary>
        private ShellWindowManager windowManager;
        /// <summary>
        /// Assigned together with windowManager in CreateWindowManager, so it is non-null whenever
        /// windowManager is. The application core package receives it without a separate check.
        /// </summary>
        private ShortcutManager shortcutManager;
        /// <summary>
        /// Kept only so that DisposeCollaborators can dispose it. It is assigned while the
        /// application core package is created.
        /// </summary>
        private SystemManager systemManager;
        /// <summary>
        /// Kept only so that DisposeCollaborators can dispose it. It is assigned while the
        /// diagnostics package is created.
        /// </summary>
        private ReduxRecorderManager reduxRecorderManager;
        private readonly ILogger logger = new LazyLogger<BlueBootstrapper>();

        /// <summary>
        /// Each argument is checked and stored in turn, so a null argument throws before any later
        /// argument is looked at. loggerFacade is read from loggerManager straight after that
        /// manager's null check.
        /// </summary>
        public BlueBootstrapper(ILoggerManager loggerManager, IApplicationManager applicationManager, IExceptionManager exceptionManager, ICommandLineManager commandLineManager)
        {
            if (loggerManager == null)
            {
                throw new ArgumentNullException(nameof(loggerManager), "Failed to create application bootstrapper");
            }

            this.loggerManager = loggerManager;
            this.loggerFacade = this.loggerManager.LoggerFacade;

            if (applicationManager == null)
            {
                throw new ArgumentNullException(nameof(applicationManager), "Failed to create application bootstrapper");
            }

            this.applicationManager = applicationManager;

            if (exceptionManager == null)
            {
                throw new ArgumentNullException(nameof(exceptionManager), "Failed to create application bootstrapper");
            }

            this.exceptionManager = exceptionManager;

            if (commandLineManager == null)
            {
                throw new ArgumentNullException(nameof(commandLineManager), "Failed to create application bootstrapper");
            }

            this.commandLineManager = commandLineManager;
            // Must stay last, because GetApplicationDetails reads applicationManager. The config
            // file is opened here during construction, not at Run.
            this.initialProps = CreateInitialProps();
        }

        public override void Run(string[] arguments)
        {
            // Passes the props object built in the constructor; it is not rebuilt on each run.
            base.Run(arguments, initialProps);
        }

        protected override ReactNativeHost CreateReactNativeHost()
        {
            logger.Info("Creating react native host...");
            // CreateNativePackages, ConfigureNativePackages and DisposeNativePackages cast the
            // host to AppReactNativeHost with as. If this returned another host type, the first
            // two would throw and disposal would skip the packages.
            return new AppReactNativeHost();
        }

        protected override Window CreateShell()
        {
            if (ReactNativeHost == null)
            {
                throw new InvalidOperationException("ReactNativeHost is null");
            }

            // The view model takes the host, which is why a null host is rejected above.
            var shellViewModel = new ShellViewModel(applicationManager, ReactNativeHost);
            var shell = new SeldaNix.Views.Shell(shellViewModel);
            // Creates the window and shortcut managers from this shell. The configure steps later
            // pass them to the application core and AppUI packages.
            CreateWindowManager(shell);
            return shell;
        }

        protected override void CreateNativePackages()
        {
            logger.Info("Creating native packages...");
            var reactNativeHost = ReactNativeHost as AppReactNativeHost;
            if (reactNativeHost == null)
            {
                throw new InvalidOperationException("ReactNativeHost is null");
            }

            // Packages are added in the order written. The JS crash reporter, protocol handler,
            // application core and AppUI packages must be registered here, because the configure
            // steps fetch them with GetPackage and throw when one is not found.
            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "MainReactPackage",
                Package = new global::ReactNative.Shell.MainReactPackage(),
            });

            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "ReactOverridesPackage",
                Package = new ReactOverridesPackage(loggerFacade),
            });

            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "LinearGradientPackage",
                Package = new LinearGradient.LinearGradientPackage(),
            });

            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "RNWinGifPackage",
                Package = new Com.Reactlibrary.RNWinGif.RNWinGifPackage(),
            });

            // These two helpers also create and store systemManager and reduxRecorderManager,
            // which DisposeCollaborators disposes later.
            CreateApplicationCorePackage(reactNativeHost);
            CreateDiagnosticsPackage(reactNativeHost);
            CreateMediaControllerPackage(reactNativeHost);

            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "NativeUpdatePackage",
                Package = new SeldaNix.Updater.NativeUpdatePackage(),
            });

            reactNativeHost.AddPackage
                (
                    new NativePackageEntry
                    {
                        PackageName = "JSCrashReporterPackage",
                        Package = new SeldaNix.JSCrashReporter.JSCrashReporterPackage(),
                    }
                );

            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "SeldadorProtocolHandlerPackage",
                Package = new SeldaNix.ProtocolHandler.SeldadorProtocolHandlerPackage(),
            });

            CreateSendReportHandlerPackage(reactNativeHost);

            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "OutlookIntegratorPackage",
                Package = new SeldaNix.OutlookIntegrator.OutlookIntegratorPackage(),
            });

            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "AudioManagerPackage",
                Package = new SeldaNix.AudioManager.AudioManagerPackage(),
            });

            reactNativeHost.AddPackage
                (
                    new NativePackageEntry
                    {
                        PackageName = "AppUIPackage",
                        Package = new SeldaNix.AppUI.AppUIPackage(applicationManager),
                    }
                );

			    reactNativeHost.AddPackage(new NativePackageEntry
			    {
                    PackageName = "SeldaNixUIComponentsPackage",
                    Package = new SeldaNix.ReactNative.UIComponents.SeldaNixUIComponentsPackage()
                });
        }

        protected override void InitializeShell()
        {
            // A Shell of another Window type fails at this cast with InvalidCastException. The
            // check below covers only a null Shell.
            var shell = (SeldaNix.Views.Shell)Shell;
            if (shell == null)
            {
                throw new InvalidOperationException("Shell is invalid or null");
            }

            // Makes the shell Application.Current.MainWindow before it is shown.
            Application.Current.MainWindow = shell;
            shell.Show();
        }

        protected override void ConfigureNativePackages()
        {
            logger.Info("Configuring native packages...");
            var reactNativeHost = ReactNativeHost as AppReactNativeHost;
            if (reactNativeHost == null)
            {
                throw new InvalidOperationException("ReactNativeHost is null");
            }

            // The protocol handler package is added as a watcher before the launch arguments are
            // processed on the last line. This lets those arguments reach the watcher.
            ConfigureJavascriptReporterPackage(reactNativeHost);
            ConfigureProtocolHandlerPackage(reactNativeHost);
            ConfigureApplicationCorePackage(reactNativeHost);
            ConfigureAppUIPackage(reactNativeHost);

            // The arguments are copied into a list for the command line manager. The constructor
            // has already rejected a null manager.
            commandLineManager?.ProcessCommandLineArgs(Arguments.ToList());
        }

        protected override void InitializeReactNativeHost()
        {
            logger.Info("Initializing react native host...");
            if (ReactNativeHost == null)
            {
                throw new InvalidOperationException("ReactNativeHost is null");
            }

            // The next line casts Shell.DataContext to ShellViewModel, so it throws if the shell
            // has no data context of that type.
            base.InitializeReactNativeHost();

            // The host has started with the launch props, so the splash gives way to the UI.
            ((ShellViewModel)Shell.DataContext).SplashVisibility = false;
        }

        /// <summary>
        /// Packages are disposed before the managers they were given, so no package still holds a
        /// disposed system or Redux recorder manager while its own disposal runs.
        /// </summary>
        protected override void DisposeNativePackages()
        {
            var reactNativeHost = ReactNativeHost as AppReactNativeHost;
            // The ?. skips package disposal when the host is null or not an AppReactNativeHost.
            // The collaborators are disposed either way.
            reactNativeHost?.DisposePackages();
            DisposeCollaborators();
        }

        /// <summary>
        /// Called from CreateInitialProps during construction. It returns the manager's AppDetails
        /// as is, which can itself be null.
        /// </summary>
        private ApplicationDetails GetApplicationDetails()
        {
            return applicationManager?.AppDetails;
        }

        private SystemDetails GetSystemDetails()
        {
            return new SystemDetails();
        }

        private AccessibilityDetails GetAccessibilityDetails()
        {
            // SystemParameters.HighContrast is read once here, so the React side sees the setting
            // as it was at startup.
            return new AccessibilityDetails
            {
                IsHighContrast = SystemParameters.HighContrast,
            };
        }

        /// <summary>
        /// Returns null in three cases: a blank configured path, a file that cannot be opened, or
        /// content that cannot be deserialized. The failure cases are logged as errors and never
        /// rethrown, so a bad file never stops construction.
        /// </summary>
        private SeldaNixConfiguration GetSeldaNixConfiguration()
        {
            string configFilePath = SeldaNix.Common.App.Config.ApplicationConstants.SeldaNixConfigurationPath;

            if (string.IsNullOrWhiteSpace(configFilePath))
            {
                return null;
            }

            // Logged before the file is opened. For a missing file this line still appears,
            // followed by the error from the catch block.
            logger.Info($"SeldaNix Configuration found at {configFilePath}");

            try
            {
                using (var file = File.OpenText(configFilePath))
                {
                    Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                    // Uses a default Newtonsoft JsonSerializer, so the JSON properties map to
                    // SeldaNixConfiguration under Newtonsoft's default matching rules.
                    return (SeldaNixConfiguration)serializer.Deserialize(file, typeof(SeldaNixConfiguration));
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to read SeldaNix configuration file {configFilePath} - {ex}");
            }

            return null;
        }

        private JObject CreateInitialProps()
        {
            // The four getters run in the order written. Only GetSeldaNixConfiguration touches the
            // disk.
            var reactInitialProps = new ReactInitialProps
            {
                ApplicationDetails = GetApplicationDetails(),
                SystemDetails = GetSystemDetails(),
                AccessibilityDetails = GetAccessibilityDetails(),
                SeldaNixConfiguration = GetSeldaNixConfiguration(),
            };

            if (reactInitialProps.SeldaNixConfiguration != null)
            {
                // The ?. on AppConfig makes the id log as empty when the configuration has no
                // AppConfig section.
                logger.Info($"Enterprise Id From SeldaNix Configuration is {reactInitialProps.SeldaNixConfiguration?.AppConfig?.EnterpriseId}");
            }

            // JObject.FromObject uses Newtonsoft defaults, so any null member, such as a missing
            // configuration, is written as a JSON null and not omitted.
            return JObject.FromObject(reactInitialProps);
        }

        /// <summary>
        /// Called only from CreateShell. Both managers wrap the same window instance.
        /// </summary>
        private void CreateWindowManager(Window shellWindow)
        {
            if (shellWindow == null)
            {
                logger.Fatal("Failed to create window manager - Shell window not found");
                // The Fatal log is written before the throw, so the failure is recorded even if
                // the exception is caught elsewhere.
                throw new InvalidOperationException("Failed to create window manager - Shell window not found");
            }

            windowManager = new ShellWindowManager(shellWindow);
            shortcutManager = new ShortcutManager(shellWindow);
        }

        private ISystemManager CreateSystemManager()
        {
            // The instance is stored for disposal as well as returned to the application core
            // package.
            systemManager = new SystemManager();
            return systemManager;
        }

        private IReduxRecorderManager CreateReduxRecorderManager()
        {
            var reduxLogConfiguration = new ReduxLogConfiguration();
            // The instance is stored for disposal as well as returned to the diagnostics package.
            // ReduxLogConfiguration is default-constructed.
            reduxRecorderManager = new ReduxRecorderManager(reduxLogConfiguration);
            return reduxRecorderManager;
        }

        private void CreateDiagnosticsPackage(AppReactNativeHost reactNativeHost)
        {
            logger.Trace("Creating diagnostics package...");

            if (reactNativeHost == null)
            {
                logger.Fatal("Failed to create diagnostics package - ReactNativeHost not found");
                throw new ArgumentNullException(nameof(reactNativeHost), "Failed to create diagnostics package");
            }

            // The diagnostics package receives the injected logger manager and the new Redux
            // recorder.
            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "DiagnosticsPackage",
                Package = new SeldaNix.Diagnostics.DiagnosticsPackage
                {
                    LoggerManager = loggerManager,
                    ReduxRecorderManager = CreateReduxRecorderManager(),
                },
            });
        }

        private void CreateApplicationCorePackage(AppReactNativeHost reactNativeHost)
        {
            logger.Trace("Creating application core package...");

            if (reactNativeHost == null)
            {
                logger.Fatal("Failed to create application core package - ReactNativeHost not found");
                throw new ArgumentNullException(nameof(reactNativeHost), "Failed to create application core package");
            }

            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "ApplicationCorePackage",
                Package = new SeldaNix.ApplicationCore.ApplicationCorePackage
                {
                    ApplicationManager = applicationManager,
                    SystemManager = CreateSystemManager(),
                }
            });
        }

        private void CreateSendReportHandlerPackage(AppReactNativeHost reactNativeHost)
        {
            logger.Trace("Creating send report handler package...");

            if (reactNativeHost == null)
            {
                logger.Fatal("Failed to create send report handler package - ReactNativeHost not found");
                throw new ArgumentNullException(nameof(reactNativeHost), "Failed to create send report handler package");
            }

            // The report handler is pointed at the application's base log folder from
            // ApplicationConstants.
            var sendReportConfiguration = new SendReportConfiguration
            {
                LogsFolder = SeldaNix.Common.App.Config.ApplicationConstants.BaseLogPath,
            };

            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "SendReportHandlerPackage",
                Package = new SeldaNix.SendReportHandler.SendReportHandlerPackage(sendReportConfiguration)
            });
        }

        private void CreateMediaControllerPackage(AppReactNativeHost reactNativeHost)
        {
            logger.Trace("Creating media controller package...");

            if (reactNativeHost == null)
            {
                logger.Fatal("Failed to create media controller package - ReactNativeHost not found");
                throw new ArgumentNullException(nameof(reactNativeHost), "Failed to create media controller package");
            }

            // The media library configuration is default-constructed. The package also receives
            // the logger facade taken from loggerManager.
            var mediaLibraryConfiguration = new SeldaNixMediaLibraryConfiguration();

            reactNativeHost.AddPackage(new NativePackageEntry
            {
                PackageName = "ReactNativeSeldaNixPackage",
                Package = new ReactNativeSeldaNix.ReactNativeSeldaNixPackage(mediaLibraryConfiguration, loggerFacade)
            });
        }

        private void DisposeCollaborators()
        {
            // Each field is set to null after disposal, so a second call finds nothing to dispose
            // and does not dispose an instance twice.
            systemManager?.Dispose();
            systemManager = null;
            reduxRecorderManager?.Dispose();
            reduxRecorderManager = null;
        }

        /// <summary>
        /// Registers an error handler on the JS crash reporter package that forwards each reported
        /// error to exceptionManager.HandleJavascriptException. The handler closes over the field,
        /// so it uses the manager stored in the constructor.
        /// </summary>
        private void ConfigureJavascriptReporterPackage(AppReactNativeHost reactNativeHost)
        {
            logger.Trace("Configuring javascript reporter package...");

            if (reactNativeHost == null)
            {
                logger.Fatal("Failed to configure javascript reporter package - ReactNativeHost not found");
                throw new ArgumentNullException(nameof(reactNativeHost), "Failed to configure javascript reporter package");
            }

            if (exceptionManager == null)
            {
                logger.Fatal("Failed to configure javascript reporter package - Exception manager is null");
                throw new InvalidOperationException("Failed to configure javascript reporter package - Exception manager is null");
            }

            // Looks the package up by its type. It resolves only if CreateNativePackages added a
            // JSCrashReporterPackage.
            var package = reactNativeHost.GetPackage<SeldaNix.JSCrashReporter.JSCrashReporterPackage>();
            if (package == null)
            {
                logger.Fatal("Failed to configure javascript reporter package - Package not found");
                throw new InvalidOperationException("Failed to configure javascript reporter package - Package not found");
            }

            package.RegisterErrorHandler(e => exceptionManager.HandleJavascriptException(e));
        }

        private void ConfigureProtocolHandlerPackage(AppReactNativeHost reactNativeHost)
        {
            logger.Trace("Configuring protocol handler package...");

            if (reactNativeHost == null)
            {
                logger.Fatal("Failed to configure protocol handler package - ReactNativeHost not found");
                throw new ArgumentNullException(nameof(reactNativeHost), "Failed to configure protocol handler package");
            }

            if (commandLineManager == null)
            {
                logger.Fatal("Failed to configure protocol handler package - Command line manager is null");
                throw new InvalidOperationException("Failed to configure protocol handler package - Command line manager is null");
            }

            var protocolHandlerPackage = reactNativeHost.GetPackage<SeldaNix.ProtocolHandler.SeldadorProtocolHandlerPackage>();
            if (protocolHandlerPackage == null)
            {
                logger.Fatal("Failed to configure protocol handler package - Package not found");
                throw new InvalidOperationException("Failed to configure protocol handler package - Package not found");
            }

            // Adds the package to the command line manager as a watcher. ConfigureNativePackages
            // does this before it processes the launch arguments.
            commandLineManager.AddWatcher(protocolHandlerPackage);
        }

        private void ConfigureApplicationCorePackage(AppReactNativeHost reactNativeHost)
        {
            logger.Trace("Configuring application core package...");

            if (reactNativeHost == null)
            {
                logger.Fatal("Failed to configure application core package - ReactNativeHost not found");
                throw new ArgumentNullException(nameof(reactNativeHost), "Failed to configure application core package");
            }

            var applicationCorePackage = reactNativeHost.GetPackage<SeldaNix.ApplicationCore.ApplicationCorePackage>();
            if (applicationCorePackage == null)
            {
                logger.Fatal("Failed to configure application core package - Package not found");
                throw new InvalidOperationException("Failed to configure application core package - Package not found");
            }

            // windowManager is checked only after the package lookup, so a missing package is
            // reported first.
            if (windowManager == null)
            {
                logger.Fatal("Failed to configure application core package - Window manager not found");
                throw new InvalidOperationException("Failed to configure application core package - Window manager not found");
            }

            // Both managers come from CreateWindowManager. The null check on windowManager
            // therefore also covers shortcutManager.
            applicationCorePackage.WindowManager = windowManager;
            applicationCorePackage.ShortcutManager = shortcutManager;
        }

        private void ConfigureAppUIPackage(AppReactNativeHost reactNativeHost)
        {
            logger.Trace("Configuring application UI package...");

            if (reactNativeHost == null)
            {
                logger.Fatal("Failed to configure application UI package - ReactNativeHost not found");
                throw new ArgumentNullException(nameof(reactNativeHost), "Failed to configure application UI package");
            }

            var appUIPackage = reactNativeHost.GetPackage<SeldaNix.AppUI.AppUIPackage>();
            if (appUIPackage == null)
            {
                logger.Fatal("Failed to configure application UI package - Package not found");
                throw new InvalidOperationException("Failed to configure application UI package - Package not found");
            }

            if (windowManager == null)
            {
                logger.Fatal("Failed to configure application core package - Window manager not found");
                throw new InvalidOperationException("Failed to configure application core package - Window manager not found");
            }

            // Receives the same ShellWindowManager instance as the application core package.
            appUIPackage.WindowManager = windowManager;
        }
    }
}
