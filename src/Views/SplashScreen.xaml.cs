using System.Windows.Controls;

namespace SeldaNix.Views
{
    /// <summary>
    /// Covers the shell while the view model's SplashVisibility is true.
    /// </summary>
    public partial class SplashScreen : UserControl
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
