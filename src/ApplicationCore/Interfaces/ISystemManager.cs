/*
 * A marker interface with no members, implemented by SystemManager.
 */
namespace SeldaNix.ApplicationCore.Interfaces
{
    public interface ISystemManager
    {
    }
}
