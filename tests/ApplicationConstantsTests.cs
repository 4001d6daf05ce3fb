/*
 * Checks that ApplicationConstants takes file names and version from the executable, and places
 * data, logs and configuration under the test root's SeldaNix folder.
 */
using System;
using System.IO;
using SeldaNix.Common.App.Config;
using Xunit;

namespace SeldaNix.Tests
{
    public class ApplicationConstantsTests
    {
        [Fact]
        public void ConstantsComeFromTheExecutableAndTheUserDataFolder()
        {
            // This must run before any constant is read, since the path assertions below expect
            // TestEnvironment.Root.
            TestEnvironment.Initialize();

            Assert.Equal("SeldaNix.exe", ApplicationConstants.AppFileName);
            Assert.Equal("SeldaNix.lnk", ApplicationConstants.AppShortcut);
            Assert.Equal(Path.Combine(ApplicationConstants.AppDirectory, "SeldaNix.exe"), ApplicationConstants.AppPath);
            Assert.Equal(ApplicationConstants.AppVersion.ToString(3), new Version(ApplicationConstants.ProductVersion).ToString());
            Assert.StartsWith(Path.Combine(TestEnvironment.Root, "SeldaNix"), ApplicationConstants.BaseDataPath);
            Assert.True(TestEnvironment.DataFolderCreated);
            Assert.StartsWith(Path.Combine(TestEnvironment.Root, "SeldaNix"), ApplicationConstants.BaseLogPath);
            Assert.Equal(TestEnvironment.ConfigurationPath, ApplicationConstants.SeldaNixConfigurationPath);
        }
    }
}
