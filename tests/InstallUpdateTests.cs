/*
 * Checks first-run detection, migration of versioned data folders and the settings upgrade. The
 * migration test builds folders under the temporary data path, so TestEnvironment.Initialize must
 * run before ApplicationConstants is read. The settings test uses two private
 * ApplicationSettingsBase subclasses, one with an UpgradeRequired flag that defaults to true and
 * one without that flag.
 */
using System.Configuration;
using System.IO;
using System.Threading;
using SeldaNix.Common;
using SeldaNix.Common.App.Config;
using SeldaNix.Managers;
using Xunit;

namespace SeldaNix.Tests
{
    public class InstallUpdateTests
    {
        private sealed class UpgradableSettings : ApplicationSettingsBase
        {
            [UserScopedSetting]
            [DefaultSettingValue("True")]
            public bool UpgradeRequired => (bool)this["UpgradeRequired"];
        }

        /// <summary>
        /// Has no UpgradeRequired setting, so the upgrade is expected to fail and report that name.
        /// </summary>
        private sealed class SettingsWithoutUpgradeFlag : ApplicationSettingsBase
        {
        }

        [Fact]
        public void FirstRunIsTheLaunchWithTheSquirrelFirstRunFlag()
        {
            // Only the --squirrel-firstrun argument marks a first run. A link or an empty array
            // does not.
            Assert.True(InstallUpdateManager.IsFirstRun(new[] { "--squirrel-firstrun" }));
            Assert.False(InstallUpdateManager.IsFirstRun(new[] { "seldador://meet/1" }));
            Assert.False(InstallUpdateManager.IsFirstRun(new string[0]));
        }

        [Fact]
        public void StorageMigratesFromTheNewestOlderVersionOnce()
        {
            TestEnvironment.Initialize();
            var dataPath = ApplicationConstants.BaseDataPath;
            var current = Path.Combine(dataPath, ApplicationConstants.ProductVersion);
            // 0.8.0 and 0.9.0 stand as older versions, with 0.9.0 as the newest one and the only
            // one holding storage. logs.old is expected to be left untouched.
            Directory.CreateDirectory(Path.Combine(dataPath, "0.8.0"));
            Directory.CreateDirectory(Path.Combine(dataPath, "logs.old"));
            Directory.CreateDirectory(Path.Combine(dataPath, "0.9.0", "storage"));
            File.WriteAllText(Path.Combine(dataPath, "0.9.0", "storage", "state.json"), "{\"newest\":true}");

            Assert.True(InstallUpdateManager.MigrateStorage());

            // The newest older version's storage is copied into the current version's folder, and
            // the 0.9.0 folder itself is kept.
            Assert.Equal("{\"newest\":true}", File.ReadAllText(Path.Combine(current, "storage", "state.json")));
            Assert.True(Directory.Exists(Path.Combine(dataPath, "0.9.0")));
            // Removal of 0.8.0 may finish after MigrateStorage returns, so the test polls up to
            // 100 times at 50 ms, about five seconds, before asserting the folder is gone.
            for (int i = 0; i < 100 && Directory.Exists(Path.Combine(dataPath, "0.8.0")); i++)
            {
                Thread.Sleep(50);
            }

            Assert.False(Directory.Exists(Path.Combine(dataPath, "0.8.0")));
            Assert.True(Directory.Exists(Path.Combine(dataPath, "logs.old")));

            // The current version's folder exists now, so nothing is copied again.
            File.WriteAllText(Path.Combine(dataPath, "0.9.0", "storage", "state.json"), "{\"newest\":false}");
            // A run that copies nothing still reports success.
            Assert.True(InstallUpdateManager.MigrateStorage());
            Assert.Equal("{\"newest\":true}", File.ReadAllText(Path.Combine(current, "storage", "state.json")));
        }

        [Fact]
        public void SettingsAreUpgradedOnceAndFailuresAreReported()
        {
            TestEnvironment.Initialize();
            var settings = new UpgradableSettings();

            // Item1 is the success flag. After an upgrade, UpgradeRequired reads false, so the
            // upgrade is not repeated.
            Assert.True(AppSettings.MigrateApplicationSettings(settings).Item1);
            Assert.False(settings.UpgradeRequired);

            var failure = AppSettings.MigrateApplicationSettings(new SettingsWithoutUpgradeFlag());
            Assert.False(failure.Item1);
            // On failure Item2 carries a message naming the setting that could not be found.
            Assert.Contains("UpgradeRequired", failure.Item2);
        }
    }
}
