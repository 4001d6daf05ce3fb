/*
 * Checks the JSON shape of the props handed to the JavaScript side at launch, and the reading of
 * the enterprise configuration file. Builders collect the application and localization details,
 * and ReactInitialProps bundles them with system and accessibility details. Json.NET turns the
 * result into a JObject, so the tests assert key names, order and values as the script side would
 * see them. Both tests call TestEnvironment.Initialize first so ApplicationConstants points at the
 * temporary folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SeldaNix.ApplicationCore.DTOs;
using SeldaNix.ApplicationCore.Utilities;
using SeldaNix.Common.App.Config;
using SeldaNix.Config;
using SeldaNix.DTOs;
using Xunit;

namespace SeldaNix.Tests
{
    public class LaunchPropsTests
    {
        [Fact]
        public void LaunchPropsCarryTheDetailsAndLeaveOutAMissingConfiguration()
        {
            TestEnvironment.Initialize();
            var localization = new LocalizationDetailsBuilder();
            // Locale and language are given different cultures so the test can tell which one
            // lands under the locale key.
            localization.SetLocale(new CultureInfo("de-DE"));
            localization.SetLocaleOverridden(true);
            localization.SetLanguage(new CultureInfo("en-US"));
            var appDetails = new ApplicationDetailsBuilder();
            appDetails.SetAppId(42);
            appDetails.SetAppPath(ApplicationConstants.AppPath);
            appDetails.SetAppDataPath(ApplicationConstants.BaseDataPath);
            appDetails.SetAppVersion(ApplicationConstants.AppVersion);
            appDetails.SetLocalizationDetails(localization.Build());
            appDetails.SetIsBundleMode(true);

            var props = JObject.FromObject(new ReactInitialProps
            {
                ApplicationDetails = appDetails.Build(),
                SystemDetails = new SystemDetails(),
                AccessibilityDetails = new AccessibilityDetails { IsHighContrast = true },
            });

            // The top-level properties are expected in exactly this order.
            Assert.Equal(new[] { "appDetails", "systemDetails", "accessibilityDetails" }, props.Properties().Select(p => p.Name));
            Assert.Equal(42, (int)props["appDetails"]["appId"]);
            Assert.Equal(ApplicationConstants.BaseDataPath, (string)props["appDetails"]["dataPath"]);
            Assert.Equal(ApplicationConstants.AppVersion.ToString(), (string)props["appDetails"]["appVersion"]);
            Assert.True((bool)props["appDetails"]["isBundleMode"]);
            // The locale key carries de-DE, the culture given to SetLocale, not the en-US
            // language.
            Assert.Equal("de-DE", (string)props["appDetails"]["localizationDetails"]["locale"]);
            Assert.True((bool)props["appDetails"]["localizationDetails"]["isLocaleOverridden"]);
            // This follows the machine running the test, so it is compared with Environment rather
            // than a fixed value.
            Assert.Equal(Environment.Is64BitOperatingSystem, (bool)props["systemDetails"]["is64BitOperatingSystem"]);
            Assert.True((bool)props["accessibilityDetails"]["isHighContrast"]);

            // Unset details are left out rather than written as nulls, so an empty
            // ReactInitialProps serializes to an empty object.
            Assert.Empty(JObject.FromObject(new ReactInitialProps()).Properties());
        }

        [Fact]
        public void EnterpriseConfigurationFileIsRead()
        {
            TestEnvironment.Initialize();
            // The seldanixapp object's enterprise_id field is expected to surface as
            // AppConfig.EnterpriseId.
            File.WriteAllText(ApplicationConstants.SeldaNixConfigurationPath, "{\"seldanixapp\":{\"enterprise_id\":\"acme-42\"}}");

            using (var file = File.OpenText(ApplicationConstants.SeldaNixConfigurationPath))
            {
                var configuration = (SeldaNixConfiguration)new JsonSerializer().Deserialize(file, typeof(SeldaNixConfiguration));
                Assert.Equal("acme-42", configuration.AppConfig.EnterpriseId);
            }
        }
    }
}
