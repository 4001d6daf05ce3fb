using SeldaNix.Common.App.Config;

namespace SeldaNix.Config
{
    /// <summary>
    /// Configuration for installer/updater
    /// </summary>
    internal class InstallUpdateConfiguration
    {
        /// <summary>
        /// Application upgrade code
        /// </summary>
        public const string AppUpgradeCode = "{46113380-F9B9-4D59-BBF7-39333B26960A}";
    }
}
