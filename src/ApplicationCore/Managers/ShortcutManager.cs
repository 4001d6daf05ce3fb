using System.Windows;

namespace SeldaNix.ApplicationCore.Managers
{
    /// <summary>
    /// The keyboard shortcuts of a window.
    /// </summary>
    public class ShortcutManager
    {
        public ShortcutManager(Window window)
        {
            Window = window;
        }

        public Window Window { get; }
    }
}
