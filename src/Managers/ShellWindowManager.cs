using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Newtonsoft.Json.Linq;

using SeldaNix.Interfaces;
using SeldaNix.ApplicationCore.Interfaces;
using SeldaNix.ApplicationCore.Managers;
using SeldaNix.Common.UI.Controls;
using SeldaNix.Common.Utilities;

namespace SeldaNix.Managers
{
    /// <summary>
    /// A window manager that is tied to the ReactNative Shell.
    /// </summary>
    public sealed class ShellWindowManager : WindowManager
    {
        /// <summary>
        /// Gets the branding manager.
        /// </summary>
        /// <value>The branding manager.</value>
        private IBrandingManager BrandingManager { get; }

        //
        // Cache some frozen brushes that can be shared
        //
        private readonly Brush gradientBackground   = new LinearGradientBrush(
                                                            Color.FromRgb(10, 73, 150), 
                                                            Color.FromRgb(85, 126, 161), 
                                                            90.0);

        private readonly Brush letterBoxBackground  = new SolidColorBrush(
                                                            Color.FromRgb(35, 34, 33));

        /// <summary>
        /// Initializes a new instance of the <see cref="ShellWindowManager"/> class.
        /// </summary>
        /// <param name="window">The window.</param>
        public ShellWindowManager(Window window) : base(window)
        {
            // Frozen brushes are immutable and can be shared across threads and windows without
            // copying.
            this.gradientBackground.Freeze();
            this.letterBoxBackground.Freeze();

            this.BrandingManager = new BrandingManager(window);
            RegisterHelpCommand();
        }

        /// <summary>
        /// Sets the window background by its type name.
        /// </summary>
        /// <param name="type">The background type.</param>
        public override void SetBackgroundByType(string type)
        {
            // Matching is case-insensitive. Any other type leaves the current background
            // unchanged.
            if (string.Equals(type, "gradient", StringComparison.OrdinalIgnoreCase))
            {
                // The gradient is built at a 90 degree angle, so it runs from the first colour at
                // the top to the second at the bottom.
                this.Background = this.gradientBackground;
            }
            else if (string.Equals(type, "letterbox", StringComparison.OrdinalIgnoreCase))
            {
                this.Background = this.letterBoxBackground;
            }
        }

        /// <summary>
        /// Shows the title bar text.
        /// </summary>
        /// <param name="show">if set to <c>true</c> [show].</param>
        public override void ShowTitleBarText(bool show)
        {
            // Marshalled to the dispatcher because the window's properties must be changed on its
            // UI thread.
            ExecuteOnDispatcher(() =>
            {
                // Only BlueWindow has a title bar text setting. Any other window type is ignored.
                BlueWindow window = this.Window as BlueWindow;

                if (window != null)
                {
                    // Hidden, not Collapsed, so the title bar keeps its layout space when the text
                    // is off.
                    Visibility visibility = show ? Visibility.Visible : Visibility.Hidden;

                    window.TitleBarTextVisibility = visibility;
                }
            });
        }

        /// <summary>
        /// Gets the application menu manager.
        /// </summary>
        /// <value>The application menu manager.</value>
        protected override IMenuManager CreateMenuManager()
        {
            // Stays null when the window contains no Menu.
            IMenuManager menuManager = null;
            ExecuteOnDispatcher(() =>
            {
                Menu menuControl = this.Window.FindChild<Menu>();
                if (menuControl != null)
                {
                    // The first item of the menu must be a MenuItem that serves as the root. An
                    // empty menu throws on this index.
                    var root = menuControl.Items[0] as MenuItem;
                    if (root == null)
                    {
                        throw new ArgumentException("Menu structure is not of expected form");
                    }

                    menuManager = new MenuManager(root);
                }
            });

            return menuManager;
        }

        /// <summary>
        /// Sends the command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="commandParameter">The command parameter.</param>
        /// <returns></returns>
        public override object SendCommand(string command, object commandParameter)
        {
            // Blank or whitespace-only commands are ignored and return null.
            if (string.IsNullOrWhiteSpace(command))
            {
                return null;
            }

            // Commands match case-insensitively. Branding commands return a boxed bool, and
            // unknown commands return null.
            switch (command.ToUpperInvariant())
            {
                case "SETCUSTOMBRANDING":
                    return SetCustomBranding(commandParameter);

                case "SETDEFAULTBRANDING":
                    return SetDefaultBranding();

                default:
                    return null;
            }
        }

        /// <summary>
        /// Sets the custom branding.
        /// </summary>
        /// <param name="commandParameter">The command parameter.</param>
        /// <returns></returns>
        private object SetCustomBranding(object commandParameter)
        {
            // Expects a JObject with a "url" property. A missing property throws inside the try
            // and yields false.
            JObject parameter = commandParameter as JObject;
            if (parameter == null)
            {
                return false;
            }

            bool result = false;
            try
            {
                var url = parameter["url"].ToString();
                // Only the logo URL is set; EnterpriseLogoData stays null.
                var branding = new DTOs.Branding
                {
                    EnterpriseLogoUrl = url
                };

                BrandingManager.ApplyCustomBranding(branding);
                result = true;
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Sets the default branding.
        /// </summary>
        /// <returns></returns>
        private object SetDefaultBranding()
        {
            bool result = false;
            try
            {
                BrandingManager.ApplyDefaultBranding();
                result = true;
            }
            catch(Exception)
            {

            }

            return result;
        }
    }
}
