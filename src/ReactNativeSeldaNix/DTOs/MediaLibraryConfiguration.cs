namespace ReactNativeSeldaNix.DTOs
{
    /// <summary>
    /// Where the media library logs and writes crash dumps.
    /// </summary>
    public class MediaLibraryConfiguration
    {
        public string LoggingOutputDirectory { get; set; }

        public string LogPrefix { get; set; }

        public string CrashDumpOutputDirectory { get; set; }

        public bool EnableCrashDumpGeneration { get; set; }
    }
}
