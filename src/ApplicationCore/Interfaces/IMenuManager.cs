/*
 * A marker interface with no members, implemented by MenuManager.
 */
namespace SeldaNix.ApplicationCore.Interfaces
{
    public interface IMenuManager
    {
    }
}
