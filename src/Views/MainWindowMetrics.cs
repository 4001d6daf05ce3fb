/*
 * Measures a WPF window in physical pixels: the device transform of its composition target gives
 * the DPI scale factors, and comparing the window's actual size with its Panel content gives the
 * frame border and caption sizes. From these it derives minimum sizes for a 960 by 540 client area
 * in physical and device-independent units, and optionally a DPI-scaled copy of the size the
 * window had at construction. Refresh needs a window that already has a presentation source;
 * before that, the factors and frame sizes stay at zero.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Interop;
using System.Windows.Controls;
using SeldaNix.Logging.Attributes;
using SeldaNix.Logging.Interfaces;
using SeldaNix.Logging;

namespace SeldaNix.Views
{
    [Logger(Name = "WindowMetrics")]
    internal class MainWindowMetrics
    {
        private const double minClientWidth = 960.0;
        private const double minClientHeight = 540.0;
        private readonly Window mainWindow;
        /// <summary>
        /// Scale ratio from the caller, used only for the optional window scaling; XFactor and
        /// YFactor come from the device transform instead.
        /// </summary>
        private readonly double dpi;
        private readonly bool scaleWindow;
        private readonly double unscaledWidth;
        private readonly double unscaledHeight;
        private readonly ILogger Logger = new LazyLogger<MainWindowMetrics>();

        public double XFactor { get; private set; }

        public double YFactor { get; private set; }

        public int CaptionHeight { get; private set; }

        public int VerticalBorderWidth { get; private set; }

        public int HorizontalBorderHeight { get; private set; }

        public double Width { get; private set; }

        public double Height { get; private set; }

        /// <summary>
        /// Physical pixels: scaled client width plus the left and right borders, e.g. XFactor 1.5
        /// and an 8 pixel border give 960*1.5+16 = 1456.
        /// </summary>
        public int MinWidthDpiAdjusted { get { return Convert.ToInt32((minClientWidth * XFactor + (2 * VerticalBorderWidth))); } }

        /// <summary>
        /// Only one HorizontalBorderHeight is added because CaptionHeight, as computed in Refresh,
        /// already covers the other frame edge; with YFactor 1.5, caption 45 and border 8 this is
        /// 810+45+8 = 863.
        /// </summary>
        public int MinHeightDpiAdjusted { get { return Convert.ToInt32(minClientHeight * YFactor + CaptionHeight + HorizontalBorderHeight); } }

        /// <summary>
        /// Converts back to device-independent units, e.g. 1456/1.5 = 970.67 rounds to 971;
        /// Convert.ToInt32 rounds halves to even. Needs a successful Refresh, since with XFactor
        /// zero the division gives infinity and the conversion throws.
        /// </summary>
        public int MinWidth { get { return Convert.ToInt32(MinWidthDpiAdjusted / XFactor); } }

        public int MinHeight { get { return Convert.ToInt32(MinHeightDpiAdjusted / YFactor); } }

        public MainWindowMetrics(Window window, double dpi = 1.0, bool scaleWindow = false)
        {
            mainWindow = window;
            this.dpi = dpi;
            this.scaleWindow = scaleWindow;
            Width = window.Width;
            Height = window.Height;
            unscaledWidth = Width;
            unscaledHeight = Height;

            Refresh();
        }

        public void Refresh()
        {
            if (mainWindow == null)
            {
                Logger.Error("Failed to refresh because the main window is not available");
                return;
            }

            // The source exists only once the window's HWND has been created; until then this
            // method and IsDpiChanged log and leave the earlier values untouched.
            var mainWindowPresentationSource = PresentationSource.FromVisual(mainWindow);
            if (mainWindowPresentationSource == null || mainWindowPresentationSource.CompositionTarget == null)
            {
                Logger.Error("Failed to refresh because the main window presentation source or composition target is not available");
                return;
            }

            // M11 and M22 are the horizontal and vertical device scale, for example 1.25 at 120
            // DPI.
            var m = mainWindowPresentationSource.CompositionTarget.TransformToDevice;

            XFactor = m.M11;
            YFactor = m.M22;

            double physicalWindowHeight = mainWindow.ActualHeight * YFactor;
            double physicalWindowWidth = mainWindow.ActualWidth * XFactor;
            // Content must be a Panel; any other content type makes this cast throw.
            double physicalContentHeight = ((Panel)mainWindow.Content).ActualHeight * YFactor;
            double physicalContentWidth = ((Panel)mainWindow.Content).ActualWidth * XFactor;

            // Half the width difference gives one side border, e.g. physical window 1516 and
            // content 1500 give 8; the top and bottom border is taken to equal it. CaptionHeight
            // is the height left after removing one border, e.g. 900-847-8 = 45.
            VerticalBorderWidth = Convert.ToInt32((physicalWindowWidth - physicalContentWidth) / 2.0);
            HorizontalBorderHeight = VerticalBorderWidth;
            CaptionHeight = Convert.ToInt32(physicalWindowHeight - physicalContentHeight - VerticalBorderWidth);

            // The size the window had at construction is scaled, so calling Refresh again gives
            // the same size.
            if (scaleWindow)
            {
                // With dpi 1.25 a window built at 1280 by 720 reports 1600 by 900.
                Width = unscaledWidth * dpi;
                Height = unscaledHeight * dpi;
            }

            Logger.Trace(string.Format("Caption Height: {0} / Border Width: {1} / Scale X/Y {2}/{3}", CaptionHeight, VerticalBorderWidth, XFactor, YFactor));
        }

        public bool IsDpiChanged()
        {
            if (mainWindow == null)
            {
                Logger.Error("Failed to get DPI changed flag because the main window is not available");
                return false;
            }

            var mainWindowPresentationSource = PresentationSource.FromVisual(mainWindow);
            if (mainWindowPresentationSource == null || mainWindowPresentationSource.CompositionTarget == null)
            {
                Logger.Error("Failed to get DPI changed flag because the main window presentation source or composition target is not available");
                return false;
            }

            var m = mainWindowPresentationSource.CompositionTarget.TransformToDevice;
            // Only the horizontal factor is compared, with a 0.1 tolerance: 1.0 to 1.25 counts as
            // changed, 1.0 to 1.05 does not.
            return Math.Abs(m.M11 - XFactor) > 0.1;
        }
    }
}
