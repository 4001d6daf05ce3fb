namespace SeldaNix.Logging.Interfaces
{
    /// <summary>
    /// The logger the native packages write through.
    /// </summary>
    public interface ILoggerFacade : ILogger
    {
    }
}
