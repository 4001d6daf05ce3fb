/*
 * Keeps the media library configuration and the facade logger passed at construction, and exposes
 * both unchanged through read-only properties.
 */
using ReactNative.Modules.Core;
using ReactNativeSeldaNix.DTOs;
using SeldaNix.Logging.Interfaces;

namespace ReactNativeSeldaNix
{
    /// <summary>
    /// The media library's module.
    /// </summary>
    public class ReactNativeSeldaNixPackage : IReactPackage
    {
        public ReactNativeSeldaNixPackage(MediaLibraryConfiguration configuration, ILoggerFacade loggerFacade)
        {
            Configuration = configuration;
            LoggerFacade = loggerFacade;
        }

        public MediaLibraryConfiguration Configuration { get; }

        public ILoggerFacade LoggerFacade { get; }
    }
}
