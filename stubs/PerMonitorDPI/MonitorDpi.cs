// Stand-in for PerMonitorDPI (per-monitor DPI scaling for WPF windows): reads the monitor DPI through Win32.
namespace PerMonitorDPI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Interop;

    /// <summary>
    /// Monitor DPI helpers.
    /// </summary>
    public static class MonitorDpi
    {
        /// <summary>
        /// Divides the monitor's effective DPI by WPF's system DPI. Falls back to 1.0 when there is
        /// no handle or composition target, or when the Win32 calls fail.
        /// </summary>
        private const uint MONITOR_DEFAULTTONEAREST = 2;
        private const int MDT_EFFECTIVE_DPI = 0;

        /// <summary>
        /// The window's monitor DPI over the system DPI; 1.0 when unavailable.
        /// </summary>
        public static double GetScaleRatioForWindow(Window window)
        {
            IntPtr handle = new WindowInteropHelper(window).Handle;
            var target = PresentationSource.FromVisual(window)?.CompositionTarget;
            if (handle == IntPtr.Zero || target == null)
            {
                return 1.0;
            }

            double systemDpi = target.TransformToDevice.M11 * 96;
            try
            {
                IntPtr monitor = MonitorFromWindow(handle, MONITOR_DEFAULTTONEAREST);
                if (GetDpiForMonitor(monitor, MDT_EFFECTIVE_DPI, out uint dpiX, out uint _) < 0)
                {
                    return 1.0;
                }

                return dpiX / systemDpi;
            }
            catch (DllNotFoundException)
            {
                return 1.0;
            }
            catch (EntryPointNotFoundException)
            {
                return 1.0;
            }
        }

        [DllImport("user32.dll")]
        private static extern IntPtr MonitorFromWindow(IntPtr hwnd, uint dwFlags);

        [DllImport("shcore.dll")]
        private static extern int GetDpiForMonitor(IntPtr hmonitor, int dpiType, out uint dpiX, out uint dpiY);
    }
}
