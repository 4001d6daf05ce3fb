/*
 * Checks that LazyLogger lines reach the configured file only while a LoggerManager is initialized
 * and not yet disposed, and only at or above the configured level. It also checks that disabled
 * logging creates nothing and that the Redux log file name follows its pattern.
 * CreateConfiguration gives each test its own output folder under the temporary root, so files
 * from different tests never mix.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using SeldaNix.Common.App.Config;
using SeldaNix.Config;
using SeldaNix.Diagnostics.Managers;
using SeldaNix.Logging;
using SeldaNix.Logging.Attributes;
using SeldaNix.Logging.Core;
using Xunit;

namespace SeldaNix.Tests
{
    public class LoggingTests
    {
        /// <summary>
        /// The Logger attribute's Name stands in for the class name in log lines, as the Named
        /// entries below show.
        /// </summary>
        [Logger(Name = "Named")]
        private sealed class NamedComponent
        {
        }

        /// <summary>
        /// A new GUID folder per call keeps the tests' files apart. The level string goes through
        /// LogLevel.Convert, so both "warn" and "TRACE" are accepted.
        /// </summary>
        private static LoggingConfiguration CreateConfiguration(bool enabled, string level) => new LoggingConfiguration
        {
            IsLoggingEnabled = enabled,
            LoggingProvider = "LOG4NET",
            LoggingOutputDirectory = Path.Combine(TestEnvironment.Root, Guid.NewGuid().ToString("N")),
            LoggingOutputFileName = "test.log",
            LoggingLevel = LogLevel.Convert(level),
            AutoFlush = true,
        };

        [Fact]
        public void LinesAtOrAboveTheLevelGoToTheConfiguredFile()
        {
            var configuration = CreateConfiguration(true, "warn");
            var logger = new LazyLogger<NamedComponent>();
            // A logger made before any manager exists drops this line without failing, and still
            // logs once a manager is initialized later.
            logger.Error("dropped: no manager yet");

            using (var loggerManager = new LoggerManager())
            {
                loggerManager.Initialize(configuration);
                // Info is below warn, so this line is filtered out.
                logger.Info("below the level");
                logger.Warn("a warning");
                logger.Fatal("a fatal error");
                // Without a Logger attribute, the class name is the logger name.
                new LazyLogger<LoggingTests>().Error("an error");
                loggerManager.LoggerFacade.Error("from a package");
            }

            logger.Error("dropped: manager disposed");
            var lines = File.ReadAllLines(configuration.GenerateLoggingOutputFileName());
            // Exactly four lines remain: warn, fatal, the unnamed error and the facade error. The
            // lines logged before the manager existed, after it was disposed, and below the level
            // are all absent.
            Assert.Equal(4, lines.Length);
            Assert.EndsWith("WARN  Named - a warning", lines[0]);
            Assert.EndsWith("FATAL Named - a fatal error", lines[1]);
            Assert.EndsWith("ERROR LoggingTests - an error", lines[2]);
            Assert.EndsWith("from a package", lines[3]);
            // The name verbose maps to the Info instance itself, not to an equal copy.
            Assert.Same(LogLevel.Info, LogLevel.Convert("verbose"));
        }

        [Fact]
        public void DisabledLoggingWritesNoFile()
        {
            var configuration = CreateConfiguration(false, "TRACE");
            using (var loggerManager = new LoggerManager())
            {
                loggerManager.Initialize(configuration);
                new LazyLogger("Unnamed").Fatal("not written");
            }

            // With logging disabled, not even the output folder is created.
            Assert.False(Directory.Exists(configuration.LoggingOutputDirectory));
        }

        [Fact]
        public void ReduxLogIsNamedByTimeAndProcessInTheLogFolder()
        {
            TestEnvironment.Initialize();
            var fileName = new ReduxLogConfiguration().GenerateLoggingOutputFileName();

            Assert.Equal(ApplicationConstants.BaseLogPath, Path.GetDirectoryName(fileName));
            // The name holds a timestamp with hyphens in place of colons, followed by the process
            // id in brackets.
            var match = Regex.Match(Path.GetFileName(fileName), @"^SeldaNix-Win-Redux-(\d{4}-\d\d-\d\dT\d\d-\d\d-\d\d)\[(\d+)\]\.log$");
            Assert.True(match.Success, fileName);
            Assert.Equal(Process.GetCurrentProcess().Id.ToString(), match.Groups[2].Value);
        }
    }
}
