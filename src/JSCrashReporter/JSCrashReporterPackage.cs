using System;
using System.Collections.Generic;
using ReactNative.Modules.Core;

namespace SeldaNix.JSCrashReporter
{
    /// <summary>
    /// Hands the script side's errors to the registered handlers.
    /// </summary>
    public class JSCrashReporterPackage : IReactPackage
    {
        private readonly List<Action<Exception>> errorHandlers = new List<Action<Exception>>();

        public void RegisterErrorHandler(Action<Exception> errorHandler)
        {
            errorHandlers.Add(errorHandler);
        }

        /// <summary>
        /// Called with a script error; each registered handler receives it.
        /// </summary>
        public void ReportError(Exception error)
        {
            foreach (var errorHandler in errorHandlers)
            {
                errorHandler(error);
            }
        }
    }
}
