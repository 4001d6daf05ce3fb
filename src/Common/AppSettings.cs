using System;
using System.Configuration;

namespace SeldaNix.Common
{
    public static class AppSettings
    {
        /// <summary>
        /// After an update, carries the previous version's user settings over once. Returns
        /// (true, empty) on success and (false, the error message) on failure.
        /// </summary>
        public static Tuple<bool, string> MigrateApplicationSettings(ApplicationSettingsBase settings)
        {
            try
            {
                if ((bool)settings["UpgradeRequired"])
                {
                    settings.Upgrade();
                    settings["UpgradeRequired"] = false;
                    settings.Save();
                }

                return Tuple.Create(true, string.Empty);
            }
            catch (Exception ex)
            {
                return Tuple.Create(false, $"Failed to migrate application settings - {ex.Message}");
            }
        }
    }
}
