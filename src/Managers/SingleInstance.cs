/*
 * Allows one running instance per user. The first process to create the named mutex starts a
 * background pipe listener, while later processes connect to the pipe of the same name, write
 * their command-line arguments one per line, and get false back. The listener rebuilds the list
 * from the lines and hands it to the application's OnSecondInstanceSignalReceived on the UI
 * dispatcher. The static fields keep the mutex and the listener's cancellation between
 * InitializeAsFirstInstance and Cleanup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using SeldaNix.Interfaces;
using SeldaNix.Logging;
using SeldaNix.Logging.Interfaces;

namespace SeldaNix.Managers
{
    /// <summary>
    /// Keeps one instance per user: the first instance holds a named mutex and listens on a named
    /// pipe, and each later instance sends its arguments there and exits.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private const int ConnectTimeoutMilliseconds = 5000;

        /// <summary>
        /// Lazy, because this static logger can be built before any logger manager exists.
        /// </summary>
        private static readonly ILogger Logger = new LazyLogger(nameof(SingleInstance<TApplication>));

        private static Mutex singleInstanceMutex;
        private static CancellationTokenSource listenerCancellation;

        /// <summary>
        /// True for the first instance, which then receives later instances' arguments; false for
        /// a later instance once it has sent its own.
        /// </summary>
        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            // Domain and user make the mutex and pipe per user, for example "MyApp:DOMAIN:user".
            var name = $"{uniqueName}:{Environment.UserDomainName}:{Environment.UserName}";
            // Skip(1) drops the executable path that GetCommandLineArgs puts first.
            var args = Environment.GetCommandLineArgs().Skip(1).ToList();

            // The calling thread owns the mutex only when this call created it, which is also what
            // firstInstance reports.
            singleInstanceMutex = new Mutex(true, name, out bool firstInstance);
            if (firstInstance)
            {
                listenerCancellation = new CancellationTokenSource();
                // The listener runs on the thread pool so this method returns at once.
                Task.Run(() => ListenAsync(name, listenerCancellation.Token));
            }
            else
            {
                SignalFirstInstance(name, args);
            }

            return firstInstance;
        }

        /// <summary>
        /// ReleaseMutex requires the calling thread to own the mutex, so this belongs on the thread
        /// that got true from InitializeAsFirstInstance.
        /// </summary>
        public static void Cleanup()
        {
            listenerCancellation?.Cancel();
            listenerCancellation = null;

            singleInstanceMutex?.ReleaseMutex();
            singleInstanceMutex?.Dispose();
            singleInstanceMutex = null;
        }

        private static async Task ListenAsync(string pipeName, CancellationToken cancellation)
        {
            while (!cancellation.IsCancellationRequested)
            {
                // A fresh single-client server is made for each connection and disposed after it.
                using (var server = new NamedPipeServerStream(pipeName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                {
                    try
                    {
                        await server.WaitForConnectionAsync(cancellation).ConfigureAwait(false);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }

                    var args = new List<string>();
                    using (var reader = new StreamReader(server))
                    {
                        string line;
                        // Reading stops at null, which comes once the sender disposes its writer
                        // and closes the pipe.
                        while ((line = await reader.ReadLineAsync().ConfigureAwait(false)) != null)
                        {
                            args.Add(line);
                        }
                    }

                    // When Application.Current is null or not a TApplication, the arguments are
                    // dropped.
                    var application = Application.Current as TApplication;
                    // BeginInvoke moves the callback from the pool thread onto the UI thread.
                    application?.Dispatcher.BeginInvoke(new Action(() => application.OnSecondInstanceSignalReceived(args)));
                }
            }
        }

        /// <summary>
        /// A first instance that does not answer, for example one that is shutting down, leaves
        /// the arguments undelivered.
        /// </summary>
        private static void SignalFirstInstance(string pipeName, IList<string> args)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out))
                {
                    // This throws TimeoutException after 5 seconds; that case is caught below.
                    client.Connect(ConnectTimeoutMilliseconds);
                    using (var writer = new StreamWriter(client))
                    {
                        foreach (var arg in args)
                        {
                            writer.WriteLine(arg);
                        }
                    }
                }
            }
            catch (Exception ex) when (ex is TimeoutException || ex is IOException)
            {
                Logger.Error($"Failed to signal the first instance - {ex.Message}");
            }
        }
    }
}
