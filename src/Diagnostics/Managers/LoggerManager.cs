/*
 * Initialize builds a fresh log4net repository, attaches a file appender only when logging is
 * enabled, and sets the root level. GetLogger then wraps the repository's loggers in the private
 * Log adapter. Initialize must come before GetLogger, because the repository is null until then. A
 * static Current slot, guarded by a lock, points to the first manager initialized, and only that
 * manager's Dispose clears it.
 */
using System;
using System.IO;
using log4net;
using log4net.Appender;
using log4net.Layout;
using log4net.Repository.Hierarchy;
using SeldaNix.Logging.Core;
using SeldaNix.Logging.Interfaces;

namespace SeldaNix.Diagnostics.Managers
{
    /// <summary>
    /// Writes the lines at or above the configured level to the configured file through a log4net
    /// repository of its own. The first manager initialized becomes the current one, which lazy
    /// loggers write through, until it is disposed.
    /// </summary>
    public sealed class LoggerManager : ILoggerManager, IDisposable
    {
        /// <summary>
        /// Guards every read and write of Current, so two managers initializing or disposing at the
        /// same time cannot both claim the slot or clear it wrongly.
        /// </summary>
        private static readonly object CurrentLock = new object();

        private Hierarchy repository;

        internal static LoggerManager Current { get; private set; }

        public ILoggerFacade LoggerFacade { get; private set; }

        public void Initialize(LoggingConfiguration configuration)
        {
            if (configuration == null)
            {
                throw new ArgumentNullException(nameof(configuration));
            }

            // A new GUID name keeps each manager's repository separate, so two managers never
            // share appenders or levels.
            repository = (Hierarchy)LogManager.CreateRepository(Guid.NewGuid().ToString());
            // When logging is disabled the repository gets no appender, so loggers still work but
            // every line is dropped.
            if (configuration.IsLoggingEnabled)
            {
                var fileName = configuration.GenerateLoggingOutputFileName();
                // The folder is created first so the appender can open the file inside it.
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));

                // Each line holds the date, the thread, the level padded to five characters, the
                // logger name and the message, e.g. "[7] INFO  Facade - started" after the date.
                var layout = new PatternLayout("%date [%thread] %-5level %logger - %message%newline");
                layout.ActivateOptions();
                // InterProcessLock lets several processes append to the same file. ImmediateFlush
                // follows AutoFlush, writing each line out at once at some cost in speed.
                var appender = new FileAppender
                {
                    File = fileName,
                    AppendToFile = true,
                    ImmediateFlush = configuration.AutoFlush,
                    LockingModel = new FileAppender.InterProcessLock(),
                    Layout = layout,
                };
                // ActivateOptions opens the file using the settings above, so it must come after
                // they are set.
                appender.ActivateOptions();

                repository.Root.AddAppender(appender);
                // Looks up the log4net level by name. For example, WARN maps to log4net's Warn
                // level, so lines below Warn are dropped.
                repository.Root.Level = repository.LevelMap[configuration.LoggingLevel.Name];
            }

            repository.Configured = true;
            // The cast holds because GetLogger always returns a Log, which implements
            // ILoggerFacade.
            LoggerFacade = (Log)GetLogger("Facade");

            lock (CurrentLock)
            {
                // Only the first manager to finish Initialize takes the slot. Later managers still
                // log through their own loggers but do not become Current while the slot is held.
                if (Current == null)
                {
                    Current = this;
                }
            }
        }

        public ILogger GetLogger(string name)
        {
            return new Log(repository.GetLogger(name));
        }

        public void Dispose()
        {
            lock (CurrentLock)
            {
                // Only the manager holding the slot clears it, so disposing any other manager
                // leaves Current in place. Once it is cleared, the next manager to initialize
                // takes it.
                if (Current == this)
                {
                    Current = null;
                }
            }

            // The repository stays, closed, so a logger still held by another thread drops its
            // lines instead of failing.
            repository?.Shutdown();
        }

        /// <summary>
        /// Adapts a log4net logger to the facade. Each level method passes the message on with no
        /// exception attached.
        /// </summary>
        private sealed class Log : ILoggerFacade
        {
            private readonly log4net.Core.ILogger logger;

            public Log(log4net.Core.ILogger logger)
            {
                this.logger = logger;
            }

            public void Trace(string message) => Write(log4net.Core.Level.Trace, message);

            public void Debug(string message) => Write(log4net.Core.Level.Debug, message);

            public void Info(string message) => Write(log4net.Core.Level.Info, message);

            public void Warn(string message) => Write(log4net.Core.Level.Warn, message);

            public void Error(string message) => Write(log4net.Core.Level.Error, message);

            public void Fatal(string message) => Write(log4net.Core.Level.Fatal, message);

            private void Write(log4net.Core.Level level, string message)
            {
                // Passing typeof(Log) as the boundary type lets log4net skip this wrapper when it
                // works out the caller's location.
                logger.Log(typeof(Log), level, message, null);
            }
        }
    }
}
