namespace SeldaNix.Logging.Interfaces
{
    /// <summary>
    /// Writes one line at the level the method names.
    /// </summary>
    public interface ILogger
    {
        void Trace(string message);
        void Debug(string message);
        void Info(string message);
        void Warn(string message);
        void Error(string message);
        void Fatal(string message);
    }
}
