/*
 * Main window that restores its size, position and state from settings and keeps its outer size
 * matched to a 16:9 client area while the user drags its edges. On load it measures the frame with
 * MainWindowMetrics, caches the caption height and physical minimum size, moves the window onto
 * the primary monitor if its title area is off-screen, and applies DPI scaling when enabled. A
 * Win32 message hook installed at SourceInitialized rewrites each WM_WINDOWPOSCHANGING size using
 * those cached values, choosing once per drag whether width or height leads. Closing saves the
 * window state and marks the location as saved.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Controls;
using System.Runtime.InteropServices;
using SeldaNix.Logging;
using SeldaNix.Logging.Interfaces;
using SeldaNix.Properties;
using SeldaNix.Common.UI.Controls;
using PerMonitorDPI;
using SeldaNix.ViewModels;
using SeldaNix.Common.Native;
using System.Windows.Interop;
using SeldaNix.Common.Utilities;
using System.Linq;
using SeldaNix.Common.App.Config;

namespace SeldaNix.Views
{
    /// <summary>
    /// Interaction logic for Shell.xaml
    /// </summary>
    public partial class Shell : BlueWindow
    {
        private readonly ILogger Logger = new LazyLogger<Shell>();

        /// <summary>
        /// Static, so shared by every Shell instance; the start value is only an estimate until
        /// Window_Loaded replaces it with the measured physical caption height that DragHook uses.
        /// </summary>
        private static int _captionHeight = (int)(SystemParameters.WindowCaptionHeight * 1.25);

        private MainWindowMetrics _windowMetrics;

        private PerMonitorDpiBehavior perMonitorDpiBehaviorInstance;

        private const double _aspectRatio = 16.0 / 9.0;

        /// <summary>
        /// Null until the first resize message of a drag picks an axis: true means height follows
        /// width, false means width follows height; cleared on WM_EXITSIZEMOVE and after a flagged
        /// system command.
        /// </summary>
        private bool? _adjustingHeight;

        /// <summary>
        /// Set by WM_SYSCOMMAND for the listed command codes so that the next WM_WINDOWPOSCHANGING
        /// passes through unchanged.
        /// </summary>
        private bool _isMaximizing;

        /// <summary>
        /// Physical-pixel minimums, matching the units of the WINDOWPOS data that DragHook clamps.
        /// </summary>
        private int _minWidthWithFactor;

        private int _minHeightWithFactor;

        public Shell(ShellViewModel viewModel)
        {
            // Created only when the setting is on; Window_Loaded reaches it by reflection and
            // skips it when it is null.
            if (Settings.Default.EnableDPIAwareness)
            {
                perMonitorDpiBehaviorInstance = new PerMonitorDpiBehavior(this);
            }

            DataContext = viewModel;

            InitializeComponent();

            // The hook needs the HWND, which exists from SourceInitialized onward.
            this.SourceInitialized += OnWindowSourceInitialized;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                // LocationSaved becomes true here, which stops Window_Loaded from applying the
                // DPI-scaled size on later starts; Save also persists the Manual startup location
                // set by SetWindowStartupLocation.
                Settings.Default.WindowState = WindowState;
                Settings.Default.LocationSaved = true;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                Logger.Fatal(string.Format("Cannot save settings: {0}", ex.Message));
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs ea)
        {
            PopulateMenu();

            // Getting DPI
            var dpi = MonitorDpi.GetScaleRatioForWindow(this);
            // Scaling needs both the setting and OS version 6.2 or later; otherwise the metrics
            // keep the window's own size.
            var isEnableDPI = Settings.Default.EnableDPIAwareness && Environment.OSVersion.Version >= new Version(6, 2);

            // Built here because it needs the presentation source and laid-out content;
            // SetDefaultPosition below reads these metrics, so it has to stay after this line.
            _windowMetrics = new MainWindowMetrics(this, dpi, isEnableDPI);

            _captionHeight = _windowMetrics.CaptionHeight;
            _minWidthWithFactor = _windowMetrics.MinWidthDpiAdjusted;
            _minHeightWithFactor = _windowMetrics.MinHeightDpiAdjusted;

            Logger.Trace(string.Format("MinWindowDimentions: {0} / {1}", _minWidthWithFactor, _minHeightWithFactor));

            // Only the top strip, twice the caption height, is tested, so a window whose title
            // area is still visible keeps its place.
            Rect windowRect = new Rect(Left, Top, Width, _captionHeight * 2); // shell height as per bluewindow

            // Check if the window is visually present or not to verify, whether it doesn't not lies in non-visual region (differences in monitor sizes or switching from mutli-monitor to single monitor or vice-versa)
            if (!MonitorUtilities.IsRegionVisible(windowRect))
            {
                SetDefaultPosition();
            }

            if (isEnableDPI)
            {
                // Adjusting the window for DPI
                try
                {
                    // Calls a non-public method by name; if the behaviour is absent or the method
                    // is not found, the null-conditionals make this a no-op, and exceptions it
                    // throws are logged below.
                    var updateDpiMethodInfo = perMonitorDpiBehaviorInstance?.GetType().GetMethod("UpdateDpiScaling", BindingFlags.Instance | BindingFlags.NonPublic);
                    updateDpiMethodInfo?.Invoke(perMonitorDpiBehaviorInstance, new object[] { dpi });
                    if (!Settings.Default.LocationSaved) // Avoid scaling window for the first time
                    {
                        this.Height = _windowMetrics.Height;
                        this.Width = _windowMetrics.Width;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error(string.Format("Cannot update Dpi scaling: {0}", ex.Message));
                }
                Logger.Info(string.Format("Scale Ratio for current monitor: {0}", dpi));
            }

            // Set the window startup location
            SetWindowStartupLocation();

            // Check the maximized window state
            WindowState = Settings.Default.WindowState;
        }

        private void PopulateMenu()
        {
            // Lets add close menu option
            MenuItem closeMenu = new MenuItem() { Header = Properties.Resources.Close, InputGestureText = "Alt+F4" };
            // InputGestureText only displays the shortcut; the menu item itself reacts to clicks
            // alone.
            closeMenu.Click += (s, e) =>
            {
                Close();
            };

            MenuItemsHost.Items.Add(closeMenu);
        }

        private void SetDefaultPosition()
        {
            Width = _windowMetrics.MinWidth;
            Height = _windowMetrics.MinHeight;

            // Work area coordinates are physical pixels, so they are divided by the scale factors
            // to get device-independent Top and Left, e.g. X 1920 at 1.5 gives 1280.
            RECT workRect = MonitorUtilities.GetMonitors().Where(monitor => monitor.IsPrimary).Select(monitor => monitor.WorkArea).FirstOrDefault(); // Take the primary monitor

            Top = workRect.Y / _windowMetrics.YFactor;
            Left = workRect.X / _windowMetrics.XFactor;
        }

        private void SetWindowStartupLocation()
        {
            // Centering happens on one start only: the setting switches to Manual at once, and the
            // Save at close persists that.
            if (Settings.Default.MainWindowStartupLocation == WindowStartupLocation.CenterScreen)
            {
                WindowStartupLocation = Settings.Default.MainWindowStartupLocation;
                Settings.Default.MainWindowStartupLocation = WindowStartupLocation.Manual;
            }
        }

        private void OnWindowSourceInitialized(object sender, EventArgs ea)
        {
            var mainWindow = (sender as Window);

            HwndSource source = (HwndSource)PresentationSource.FromVisual(mainWindow);
            source?.AddHook(DragHook);
        }

        private IntPtr DragHook(IntPtr hwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (hwnd == IntPtr.Zero)
            {
                return IntPtr.Zero;
            }

            switch ((WM)msg)
            {
                case WM.WM_WINDOWPOSCHANGING:
                    if (_isMaximizing)
                    {
                        _isMaximizing = false;
                        _adjustingHeight = null;
                    }
                    else
                    {
                        var hwndSource = HwndSource.FromHwnd(hwnd);

                        Window wnd = hwndSource.RootVisual as Window;
                        if (wnd == null)
                        {
                            return IntPtr.Zero;
                        }

                        if (wnd.WindowState != WindowState.Maximized) // During maximization, sometimes the pos/size data is not complete
                        {
                            WINDOWPOS pos = (WINDOWPOS)Marshal.PtrToStructure(lParam, typeof(WINDOWPOS));
                            // Messages flagged SWP_NOMOVE, and frame changes below, return without
                            // setting handled, so Windows applies them unchanged.
                            if ((pos.flags & SWP.SWP_NOMOVE) == SWP.SWP_NOMOVE)
                            {
                                return IntPtr.Zero;
                            }

                            if ((pos.flags & SWP.SWP_FRAMECHANGED) == SWP.SWP_FRAMECHANGED)
                            {
                                return IntPtr.Zero; // Window frame is changing during the first row of events, we need to exclude it.
                            }

                            if (!_adjustingHeight.HasValue)
                            {
                                // The pointer's distance to the nearer left or right edge is
                                // compared with its distance to the nearer top or bottom edge; if
                                // it is closer to a side edge, the drag counts as a width change
                                // and height follows. E.g. 3 px from the right edge and 200 px
                                // from the top or bottom gives true.
                                Point p = MouseUtilities.GetMousePosition();
                                var width = Math.Min(Math.Abs(p.X - pos.x), Math.Abs(p.X - pos.x - pos.cx));
                                var height = Math.Min(Math.Abs(p.Y - pos.y), Math.Abs(p.Y - pos.y - pos.cy));

                                _adjustingHeight = height > width;
                            }

                            // Height follows: cx 1600 with caption 45 gives 1600/(16/9)+45 = 945.
                            // Width follows: cy 945 gives (945-45)*16/9 = 1600. The int casts
                            // truncate fractions.
                            if (_adjustingHeight.Value) // Calculate the height as per new width
                            {
                                pos.cy = (int)(pos.cx / _aspectRatio + _captionHeight);
                            }
                            else
                            {
                                pos.cx = (int)((pos.cy - _captionHeight) * _aspectRatio);
                            }

                            // If either side falls below its minimum, both are reset to the
                            // minimums, not just the short side.
                            if (pos.cy < _minHeightWithFactor || pos.cx < _minWidthWithFactor)
                            {
                                pos.cy = _minHeightWithFactor;
                                pos.cx = _minWidthWithFactor;
                            }

                            // Writing the edited struct back and setting handled makes Windows use
                            // the new size.
                            Marshal.StructureToPtr(pos, lParam, true);
                            handled = true;
                        }
                    }
                    break;
                case WM.WM_EXITSIZEMOVE:
                    // End of a drag, so the next drag picks its axis afresh.
                    _adjustingHeight = null;
                    break;
                case WM.WM_SYSCOMMAND: // Maximize when WindowState is not changed
                    // The flag is recomputed on every system command, so any code outside the
                    // listed ones clears it.
                    _isMaximizing = wParam.ToInt32() == 0xF030 || wParam.ToInt32() == 0xF032 || wParam.ToInt32() == 0xF120 || wParam.ToInt32() == 0xF020 || wParam.ToInt32() == 0xF060;
                    break;
            }

            return IntPtr.Zero;
        }
    }
}
