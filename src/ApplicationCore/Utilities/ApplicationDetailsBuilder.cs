/*
 * Fills a single ApplicationDetails through setter methods and hands it out from Build. Build
 * returns the same instance each time, so setters called after Build still change the object
 * already returned.
 */
using System;
using SeldaNix.ApplicationCore.DTOs;

namespace SeldaNix.ApplicationCore.Utilities
{
    public class ApplicationDetailsBuilder
    {
        /// <summary>
        /// Created together with the builder. Fields never set keep their defaults of null, zero or
        /// false.
        /// </summary>
        private readonly ApplicationDetails details = new ApplicationDetails();

        public void SetAppId(int appId) => details.AppId = appId;

        public void SetAppPath(string appPath) => details.AppPath = appPath;

        public void SetAppDataPath(string dataPath) => details.DataPath = dataPath;

        public void SetAppLogPath(string logPath) => details.LogPath = logPath;

        public void SetAppResourcePath(string resourcePath) => details.ResourcePath = resourcePath;

        public void SetAppVersion(Version appVersion) => details.AppVersion = appVersion?.ToString();

        public void SetAppVersionOverridden(bool overridden) => details.IsAppVersionOverride = overridden;

        public void SetLocalizationDetails(LocalizationDetails localizationDetails) => details.LocalizationDetails = localizationDetails;

        public void SetIsBundleMode(bool isBundleMode) => details.IsBundleMode = isBundleMode;

        public ApplicationDetails Build() => details;
    }
}
