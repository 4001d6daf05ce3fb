namespace SeldaNix.SendReportHandler.DTOs
{
    public class SendReportConfiguration
    {
        /// <summary>
        /// The folder whose logs a report carries.
        /// </summary>
        public string LogsFolder { get; set; }
    }
}
