using ReactNative.Modules.Core;
using SeldaNix.Diagnostics.Interfaces;
using SeldaNix.Logging.Interfaces;

namespace SeldaNix.Diagnostics
{
    /// <summary>
    /// Gives the script side the application's logger manager and the redux recorder.
    /// </summary>
    public class DiagnosticsPackage : IReactPackage
    {
        public ILoggerManager LoggerManager { get; set; }

        public IReduxRecorderManager ReduxRecorderManager { get; set; }
    }
}
