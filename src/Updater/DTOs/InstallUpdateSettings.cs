namespace SeldaNix.Updater.DTOs
{
    /// <summary>
    /// What the installer/updater needs to know of the application.
    /// </summary>
    public class InstallUpdateSettings
    {
        public string AppPath { get; set; }

        public string AppName { get; set; }

        public string AppShortcut { get; set; }

        public string AppUpgradeCode { get; set; }
    }
}
