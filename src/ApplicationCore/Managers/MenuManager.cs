using System.Windows.Controls;
using SeldaNix.ApplicationCore.Interfaces;

namespace SeldaNix.ApplicationCore.Managers
{
    /// <summary>
    /// The application menu under its root item.
    /// </summary>
    public class MenuManager : IMenuManager
    {
        public MenuManager(MenuItem root)
        {
            Root = root;
        }

        public MenuItem Root { get; }
    }
}
