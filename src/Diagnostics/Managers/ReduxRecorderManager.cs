using System;
using SeldaNix.Diagnostics.Interfaces;
using SeldaNix.Logging.Core;

namespace SeldaNix.Diagnostics.Managers
{
    /// <summary>
    /// Owns the logger manager that writes the redux log with the given configuration.
    /// </summary>
    public sealed class ReduxRecorderManager : IReduxRecorderManager, IDisposable
    {
        private LoggerManager loggerManager = new LoggerManager();

        public ReduxRecorderManager(LoggingConfiguration configuration)
        {
            loggerManager.Initialize(configuration);
        }

        public void Dispose()
        {
            loggerManager?.Dispose();
            loggerManager = null;
        }
    }
}
