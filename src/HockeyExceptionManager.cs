using System;
using System.Linq;
using System.Threading.Tasks;
using SeldaNix.Common.App.Config;
using SeldaNix.Interfaces;
using SeldaNix.Logging;
using SeldaNix.Logging.Attributes;
using SeldaNix.Logging.Core;
using SeldaNix.Logging.Interfaces;
using Microsoft.HockeyApp;

namespace SeldaNix
{
    /// <summary>
    /// Hockey Exception Manager
    /// </summary>
    /// <seealso cref="System.IDisposable" />
    /// <seealso cref="SeldaNix.Interfaces.IExceptionManager" />
    [Logger(Name = "ExceptionManager")]
    internal sealed class HockeyExceptionManager : IExceptionManager, IDisposable
    {
        #region Constants
        /// <summary>
        /// The hockey user name
        /// </summary>
        private const string HockeyUser = "John Smith";

        /// <summary>
        /// The hockey email address
        /// </summary>
        private const string HockeyEmail = "support@company.example";

        /// <summary>
        /// The logger
        /// </summary>
        private readonly ILogger Logger = new LazyLogger<HockeyExceptionManager>();

        /// <summary>
        /// The hockey application key
        /// </summary>
        private readonly string _hockeyAppKey = Properties.Settings.Default.HockeyAppKey;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="HockeyExceptionManager"/> class.
        /// </summary>
        /// <param name="scheduleCrashUpload">if set to <c>true</c>, uploads the crash reports a previous run left.</param>
        /// <exception cref="InvalidOperationException">Failed to create HockeyClient</exception>
        public HockeyExceptionManager(bool scheduleCrashUpload = false)
        {
            // Every Hockey call here needs the concrete HockeyClient type. Construction fails
            // outright if HockeyClient.Current is not one.
            var hockeyClient = HockeyClient.Current as HockeyClient;
            if (hockeyClient == null)
            {
                throw new InvalidOperationException("Failed to create HockeyClient");
            }

            string hockeyUserName;
            string hockeyEmailAddress;
            // The contact name falls back from the Windows identity to the machine name, then to a
            // constant. The email is always the constant.
            GetTelemetryInfo(out hockeyUserName, out hockeyEmailAddress);
            // Configure must run before any crash handling or upload below.
            hockeyClient.Configure(_hockeyAppKey).SetContactInfo(hockeyUserName, hockeyEmailAddress);

            // Unfortunately, the Hockey library does not intercept all unhandled exceptions that could occur,
            // so add another notification for all unhandled exceptions
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
            if (scheduleCrashUpload)
            {
                // The count is taken first, with a blocking wait, so it reflects the queue before
                // the upload below starts sending.
                CrashesCount = GetCrashesFromLastReport();
                ScheduleCrashUpload();
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            // Only the explicit Dispose path detaches the domain handler. The finalizer path only
            // marks the instance disposed.
            if (disposing)
            {
                AppDomain.CurrentDomain.UnhandledException -= OnCurrentDomainUnhandledException;
            }

            IsDisposed = true;
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="HockeyExceptionManager"/> class.
        /// </summary>
        ~HockeyExceptionManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets the number of crash files present in the Hockey queue.
        /// This should be called before any crash report upload since it performs an async operation,
        /// and can yield before this returns and a crash report send operation may be in flight.
        /// </summary>
        /// <value>
        /// crash count
        /// </value>
        public int CrashesCount { get; private set; }

        #region IDisposable

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region IExceptionManager
        /// <summary>
        /// Handle generic .NET managed exceptions.
        /// </summary>
        /// <param name="ex">The exception.</param>
        public void HandleGenericException(Exception ex)
        {
            // The exception is always logged. It is forwarded only when Hockey telemetry is
            // initialized.
            Logger.Error($"Unhandled exception[{nameof(ExceptionType.Generic)}]: {ex}");
            var hockeyClient = HockeyClient.Current as HockeyClient;
            if ((hockeyClient != null) && (hockeyClient.IsTelemetryInitialized))
            {
                hockeyClient.HandleException(ex);
            }
        }

        /// <summary>
        /// Handle native exceptions.
        /// </summary>
        /// <param name="ex">The exception.</param>
        public void HandleNativeException(Exception ex)
        {
            Logger.Error($"Unhandled exception[{nameof(ExceptionType.Native)}]: {ex}");
            var hockeyClient = HockeyClient.Current as HockeyClient;
            if ((hockeyClient != null) && (hockeyClient.IsTelemetryInitialized))
            {
                hockeyClient.HandleException(ex);
            }
        }

        /// <summary>
        /// Handle JavaScript exceptions.
        /// </summary>
        /// <param name="ex">The exception.</param>
        public void HandleJavascriptException(Exception ex)
        {
            Logger.Error($"Unhandled exception[{nameof(ExceptionType.JavaScript)}]: {ex}");
            var hockeyClient = HockeyClient.Current as HockeyClient;
            if ((hockeyClient != null) && (hockeyClient.IsTelemetryInitialized))
            {
                hockeyClient.HandleException(ex);
            }
        }

        /// <summary>
        /// Handles unhandled application domain exceptions.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            var hockeyClient = HockeyClient.Current as HockeyClient;
            if (hockeyClient != null)
            {
                if (hockeyClient.IsTelemetryInitialized)
                {
                    // Once telemetry is up, the handler detaches itself, so it forwards at most
                    // one exception this way.
                    AppDomain.CurrentDomain.UnhandledException -= OnCurrentDomainUnhandledException;
                }

                // ExceptionObject may not be an Exception, in which case null is passed on.
                hockeyClient.HandleException(e.ExceptionObject as Exception);
            }
            else
            {
                // Without a HockeyClient this only logs, because HandleNativeException also
                // requires one.
                HandleNativeException(e.ExceptionObject as Exception);
            }
        }

        /// <summary>
        /// Gets the number of crash files left by a previous run.
        /// </summary>
        private int GetCrashesFromLastReport()
        {
            try
            {
                var hockeyClient = HockeyClient.Current as HockeyClient;
                if (hockeyClient == null)
                {
                    return 0;
                }

                // Blocks on the async file listing. Any failure, including a missing client,
                // counts as zero crashes.
                return hockeyClient.GetCrashFileNamesAsync().Result.Count();
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the user's information for Hockey.
        /// </summary>
        /// <param name="hockeyUserName">Name of the hockey user.</param>
        /// <param name="hockeyEmailAddress">The hockey email address.</param>
        private void GetTelemetryInfo(out string hockeyUserName, out string hockeyEmailAddress)
        {
            string userName = System.Security.Principal.WindowsIdentity.GetCurrent().Name;

            if (string.IsNullOrWhiteSpace(userName))
            {
                userName = Environment.MachineName;
            }

            if (string.IsNullOrWhiteSpace(userName))
            {
                userName = HockeyUser;
            }

            hockeyUserName = userName;
            hockeyEmailAddress = HockeyEmail;
        }

        /// <summary>
        /// Schedules an upload for any crash report generated on a previous run instance. 
        /// This will run async on another thread.
        /// </summary>
        private void ScheduleCrashUpload()
        {
            var hockeyClient = HockeyClient.Current as HockeyClient;
            if (hockeyClient == null)
            {
                return;
            }

#pragma warning disable 4014
            Task.Run(async () =>
                {
                    await hockeyClient.SendCrashesAsync(true);
                });
#pragma warning restore 4014
        }

        #endregion
    }
}
