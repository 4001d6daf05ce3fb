/*
 * Performs the script side's window requests and marshals each change to the window's thread. The
 * window is required and fixed at construction, and every dispatcher call goes through it. The
 * menu manager is built on first read, through an overridable factory. Background setter,
 * dispatcher helper and Help binding are shared by subclasses, which override the virtual request
 * methods that do nothing here.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SeldaNix.ApplicationCore.Interfaces;
using SeldaNix.Common.App.Config;

namespace SeldaNix.ApplicationCore.Managers
{
    /// <summary>
    /// Carries out the script side's requests on a window, on the window's thread.
    /// </summary>
    public abstract class WindowManager
    {
        private readonly Lazy<IMenuManager> menuManager;
        private Brush background;

        protected WindowManager(Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window), "Failed to create window manager");
            }

            Window = window;
            // Lazy defers the virtual CreateMenuManager call until MenuManager is first read, so a
            // subclass override runs only after its constructor has finished; the result is
            // cached, so it is created at most once.
            menuManager = new Lazy<IMenuManager>(CreateMenuManager);
        }

        public Window Window { get; }

        public IMenuManager MenuManager => menuManager.Value;

        public Brush Background
        {
            // Returns the last value set here, not Window.Background, so changes made directly on
            // the window are not reflected.
            get => background;
            set
            {
                background = value;
                ExecuteOnDispatcher(() => Window.Background = value);
            }
        }

        public virtual void SetBackgroundByType(string type)
        {
        }

        public virtual void ShowTitleBarText(bool show)
        {
        }

        public virtual object SendCommand(string command, object commandParameter) => null;

        /// <summary>
        /// With no override, MenuManager is null.
        /// </summary>
        protected virtual IMenuManager CreateMenuManager() => null;

        /// <summary>
        /// Runs the action now on the window's thread, or waits for it there.
        /// </summary>
        protected void ExecuteOnDispatcher(Action action)
        {
            if (Window.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // Invoke blocks the caller until the window's thread has run the action.
                Window.Dispatcher.Invoke(action);
            }
        }

        /// <summary>
        /// F1 (the Help command) shows the product name and version.
        /// </summary>
        protected void RegisterHelpCommand()
        {
            Window.CommandBindings.Add(new CommandBinding(ApplicationCommands.Help, (sender, e) =>
            {
                var fileVersion = ApplicationConstants.AppFileVersion;
                MessageBox.Show(Window, $"{fileVersion.ProductName} {fileVersion.ProductVersion}", fileVersion.ProductName);
            }));
        }
    }
}
