/*
 * Three exception kinds, numbered implicitly: Generic is 0, Native is 1 and JavaScript is 2.
 */
namespace SeldaNix.Logging.Core
{
    public enum ExceptionType
    {
        Generic,
        Native,
        JavaScript,
    }
}
