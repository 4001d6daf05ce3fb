// Stand-in for PerMonitorDPI (per-monitor DPI scaling for WPF windows): a plain stand-in that scales the window's content.
namespace PerMonitorDPI
{
    using System.Windows;
    using System.Windows.Media;

    /// <summary>
    /// Scales a window's content for its monitor's DPI.
    /// </summary>
    public class PerMonitorDpiBehavior
    {
        private readonly Window window;

        /// <summary>
        /// Keeps the window.
        /// </summary>
        public PerMonitorDpiBehavior(Window window)
        {
            this.window = window;
        }

        private void UpdateDpiScaling(double scaleRatio)
        {
            if (window.Content is FrameworkElement content)
            {
                content.LayoutTransform = scaleRatio != 1.0 ? new ScaleTransform(scaleRatio, scaleRatio) : null;
            }
        }
    }
}
