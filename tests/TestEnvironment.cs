using System;
using System.IO;
using SeldaNix.Common.App.Config;
using Xunit;

// The tests share process-wide state: the current logger manager and the application constants.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SeldaNix.Tests
{
    /// <summary>
    /// Points the user's data folder (XDG_DATA_HOME under Mono) and the enterprise configuration
    /// at a temporary folder, then computes the application constants, once per run.
    /// </summary>
    internal static class TestEnvironment
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "SeldaNix.Tests-" + Guid.NewGuid().ToString("N"));

        public static readonly string ConfigurationPath = Path.Combine(Root, "seldanix.json");

        /// <summary>
        /// Whether the data folder stood right after the constants were computed, before any test
        /// wrote into it.
        /// </summary>
        public static readonly bool DataFolderCreated;

        static TestEnvironment()
        {
            Directory.CreateDirectory(Root);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Root);
            Environment.SetEnvironmentVariable("SELDANIX_CONFIGURATION_PATH", ConfigurationPath);
            ApplicationConstants.Initialize();
            DataFolderCreated = Directory.Exists(ApplicationConstants.BaseDataPath);
            // xunit runs the tests in an application domain of their own, which is unloaded at the end.
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => Directory.Delete(Root, true);
        }

        public static void Initialize()
        {
        }
    }
}
