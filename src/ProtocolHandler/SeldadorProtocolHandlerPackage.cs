using System;
using System.Collections.Generic;
using System.Linq;
using ReactNative.Modules.Core;
using SeldaNix.Common.Interfaces;
using SeldaNix.Logging;
using SeldaNix.Logging.Attributes;
using SeldaNix.Logging.Interfaces;

namespace SeldaNix.ProtocolHandler
{
    /// <summary>
    /// Keeps the meeting link (a seldador: link) that the application was launched or signalled
    /// with, for the script side to read.
    /// </summary>
    [Logger(Name = "ProtocolHandler")]
    public class SeldadorProtocolHandlerPackage : IReactPackage, ICommandLineArgs
    {
        private const string ProtocolPrefix = "seldador:";

        private readonly ILogger logger = new LazyLogger<SeldadorProtocolHandlerPackage>();

        /// <summary>
        /// The link of the last processed arguments, or null when they held none.
        /// </summary>
        public string ProtocolLink { get; private set; }

        public void Process(IList<string> args)
        {
            ProtocolLink = args.FirstOrDefault(arg => arg != null && arg.StartsWith(ProtocolPrefix, StringComparison.OrdinalIgnoreCase));
            if (ProtocolLink != null)
            {
                logger.Info($"Protocol link received [{ProtocolLink}]");
            }
        }
    }
}
