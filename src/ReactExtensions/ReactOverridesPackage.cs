using ReactNative.Modules.Core;
using SeldaNix.Logging.Interfaces;

namespace SeldaNix.ReactExtensions
{
    /// <summary>
    /// The application's overrides of React Native's own modules; they log through the facade.
    /// </summary>
    public class ReactOverridesPackage : IReactPackage
    {
        public ReactOverridesPackage(ILoggerFacade loggerFacade)
        {
            LoggerFacade = loggerFacade;
        }

        public ILoggerFacade LoggerFacade { get; }
    }
}
