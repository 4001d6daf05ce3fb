/*
 * A manager exposes the single facade logger through this property.
 */
namespace SeldaNix.Logging.Interfaces
{
    public interface ILoggerManager
    {
        ILoggerFacade LoggerFacade { get; }
    }
}
