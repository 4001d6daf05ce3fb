/*
 * Tests the path of command-line arguments from CommandLineManager to a protocol-handler watcher.
 * Each ProcessCommandLineArgs call stores the whole argument list as the last arguments and hands
 * the watcher the link it picks out. The assertions pin which link wins, what a call without a
 * link does, and what null does.
 */
using System.Collections.Generic;
using SeldaNix.Managers;
using SeldaNix.ProtocolHandler;
using Xunit;

namespace SeldaNix.Tests
{
    public class CommandLineTests
    {
        [Fact]
        public void MeetingLinkReachesProtocolHandlerThroughWatchers()
        {
            var protocolHandler = new SeldadorProtocolHandlerPackage();
            var commandLineManager = new CommandLineManager(new[] { "--startup" });
            commandLineManager.AddWatcher(protocolHandler);

            commandLineManager.ProcessCommandLineArgs(new List<string> { "--verbose", "SELDADOR://meet/123", "seldador://meet/456" });
            Assert.Equal("SELDADOR://meet/123", protocolHandler.ProtocolLink);
            Assert.Equal(new[] { "--verbose", "SELDADOR://meet/123", "seldador://meet/456" }, commandLineManager.LastCommandLineArguments);

            // A later call with no link of that scheme clears the handler's link rather than
            // keeping the old one. An https link does not count.
            commandLineManager.ProcessCommandLineArgs(new List<string> { "https://meet/789" });
            Assert.Null(protocolHandler.ProtocolLink);
        }

        [Fact]
        public void NullArgumentsClearTheLastArgumentsAndNotifyNobody()
        {
            var protocolHandler = new SeldadorProtocolHandlerPackage();
            // The startup arguments may be given as a list as well as an array.
            var commandLineManager = new CommandLineManager(new List<string> { "seldador://meet/1" });
            commandLineManager.AddWatcher(protocolHandler);
            commandLineManager.ProcessCommandLineArgs(new[] { "seldador://meet/2" });

            // Null is expected to reset the last arguments to an empty list without telling the
            // watcher, so the link from the previous call stays.
            commandLineManager.ProcessCommandLineArgs(null);

            Assert.Empty(commandLineManager.LastCommandLineArguments);
            Assert.Equal("seldador://meet/2", protocolHandler.ProtocolLink);
        }
    }
}
