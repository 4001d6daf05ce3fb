using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SeldaNix.Common.UI.Controls
{
    /// <summary>
    /// A window with a title bar that holds a menu, an optional enterprise logo and the title text.
    /// </summary>
    [TemplatePart(Name = MenuItemsHostPartName, Type = typeof(MenuItem))]
    public class BlueWindow : Window
    {
        private const string MenuItemsHostPartName = "PART_MenuItemsHost";

        /// <summary>
        /// Identifies the <see cref="TitleBarTextVisibility"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty TitleBarTextVisibilityProperty =
            DependencyProperty.Register(
                nameof(TitleBarTextVisibility),
                typeof(Visibility),
                typeof(BlueWindow),
                new FrameworkPropertyMetadata(Visibility.Visible));

        private static readonly DependencyPropertyKey EnterpriseLogoPropertyKey =
            DependencyProperty.RegisterReadOnly(
                nameof(EnterpriseLogo),
                typeof(ImageSource),
                typeof(BlueWindow),
                new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Identifies the read-only <see cref="EnterpriseLogo"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty EnterpriseLogoProperty =
            EnterpriseLogoPropertyKey.DependencyProperty;

        static BlueWindow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(BlueWindow), new FrameworkPropertyMetadata(typeof(BlueWindow)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BlueWindow"/> class.
        /// </summary>
        public BlueWindow()
        {
        }

        /// <summary>
        /// Gets the root menu item of the title bar's menu.
        /// </summary>
        public MenuItem MenuItemsHost { get; private set; }

        /// <summary>
        /// Gets or sets the visibility of the title text in the title bar.
        /// </summary>
        public Visibility TitleBarTextVisibility
        {
            get { return (Visibility)GetValue(TitleBarTextVisibilityProperty); }
            set { SetValue(TitleBarTextVisibilityProperty, value); }
        }

        /// <summary>
        /// Gets the enterprise logo shown in the title bar, or null when there is none.
        /// </summary>
        public ImageSource EnterpriseLogo
        {
            get { return (ImageSource)GetValue(EnterpriseLogoProperty); }
            private set { SetValue(EnterpriseLogoPropertyKey, value); }
        }

        /// <summary>
        /// Shows the given image as the enterprise logo; null or an empty array removes the logo.
        /// </summary>
        /// <param name="image">The encoded image data.</param>
        public void SetCustomBranding(byte[] image)
        {
            if (image == null || image.Length == 0)
            {
                EnterpriseLogo = null;
                return;
            }

            using (var stream = new MemoryStream(image))
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.StreamSource = stream;
                bitmap.EndInit();
                bitmap.Freeze();
                EnterpriseLogo = bitmap;
            }
        }

        /// <summary>
        /// Looks up the title bar's root menu item in the applied template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            MenuItemsHost = GetTemplateChild(MenuItemsHostPartName) as MenuItem;
        }
    }
}
