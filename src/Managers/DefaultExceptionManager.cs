/*
 * Routes the process's unhandled exceptions to fatal logging and, when no debugger is attached, to
 * an error message box. The constructor subscribes to the AppDomain, WPF dispatcher and
 * TaskScheduler unobserved-task events, and Dispose(true) unsubscribes them. AppDomain and
 * dispatcher exceptions both go to HandleNativeException, while unobserved task exceptions are
 * only logged.
 */
using System;
using System.Windows;
using System.Threading.Tasks;
using System.Diagnostics;

using SeldaNix.Interfaces;
using SeldaNix.Logging;
using SeldaNix.Logging.Interfaces;
using SeldaNix.Logging.Attributes;

namespace SeldaNix.Managers
{
    [Logger(Name = "ExceptionManager")]
    sealed internal class DefaultExceptionManager : IExceptionManager
    {
        private readonly ILogger Logger = new LazyLogger<DefaultExceptionManager>();

        /// <summary>
        /// Application.Current must already exist, since subscribing touches its
        /// DispatcherUnhandledException event; constructing this before the WPF Application would
        /// throw a NullReferenceException.
        /// </summary>
        public DefaultExceptionManager()
        {
            SubscribeToUnhandledExceptionEvents();
        }

        /// <summary>
        /// Only the explicit Dispose path unsubscribes, because a finalizer must not touch other
        /// managed objects; IsDisposed turns repeated calls into no-ops.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (IsDisposed) { return; }
            if (disposing)
            {
                UnsubscribeFromUnhandledExceptionEvents();
            }
            IsDisposed = true;
        }

        ~DefaultExceptionManager()
        {
            Dispose(false);
        }

        #region IExceptionManager Implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public bool IsDisposed { get; private set; }

        public int CrashesCount { get; private set; }

        /// <summary>
        /// The fatal log entry is always written first; with a debugger attached execution breaks
        /// into it instead of showing the dialog.
        /// </summary>
        public void HandleGenericException(Exception ex)
        {
            Logger.Fatal($"Unhandled exception[Generic]: {ex}");

            if (Debugger.IsAttached)
            { Debugger.Break(); }
            else
            {
                MessageBox.Show($"{ex}", "Generic Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void HandleNativeException(Exception ex)
        {
            Logger.Fatal($"Unhandled exception[Native]: {ex}");

            if (Debugger.IsAttached)
            { Debugger.Break(); }
            else
            {
                MessageBox.Show($"{ex}", "Native Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        public void HandleJavascriptException(Exception ex)
        {
            Logger.Fatal($"Unhandled exception[JavaScript]: {ex}");

            if (Debugger.IsAttached)
            { Debugger.Break(); }
            else
            {
                MessageBox.Show($"{ex}", "Javascript Exception", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion

        #region Private Methods
        private void SubscribeToUnhandledExceptionEvents()
        {
            // Removing before adding keeps each handler attached at most once even if this runs
            // twice, and removing a handler that is not attached has no effect.
            UnsubscribeFromUnhandledExceptionEvents(); // In case it has been subscribed to previously

            // CurrentDomain Events
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;

            // Application Event Handlers
            Application.Current.DispatcherUnhandledException += OnAppDispatcherUnhandledException;

            // Task Factory Event Handlers
            TaskScheduler.UnobservedTaskException += OnTaskSchedulerUnobservedTaskException;
        }

        private void UnsubscribeFromUnhandledExceptionEvents()
        {
            // CurrentDomain Events
            AppDomain.CurrentDomain.UnhandledException -= OnCurrentDomainUnhandledException;

            // Application Event Handlers
            Application.Current.DispatcherUnhandledException -= OnAppDispatcherUnhandledException;

            // Task Factory Event Handlers
            TaskScheduler.UnobservedTaskException -= OnTaskSchedulerUnobservedTaskException;
        }

        /// <summary>
        /// ExceptionObject may be a non-Exception object, in which case the as cast passes null and
        /// the logged and displayed text is empty.
        /// </summary>
        private void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            HandleNativeException(e.ExceptionObject as Exception);
        }

        /// <summary>
        /// The event's Handled flag is left unset, so WPF still treats the exception as unhandled
        /// after the message box closes.
        /// </summary>
        private void OnAppDispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            HandleNativeException(e.Exception);
        }

        /// <summary>
        /// No dialog here, and the exception is not marked observed; it is only logged.
        /// </summary>
        private void OnTaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Logger.Fatal($"Unobserved Task Exception[Native]: {e.Exception}");
        }
        #endregion
    }
}
