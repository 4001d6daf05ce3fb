/*
 * Lists each display's work area and primary flag through Win32 monitor enumeration, and tests
 * whether a rectangle overlaps any of them. GetMonitors enumerates again on every call, so
 * IsRegionVisible follows the current display layout. Work areas are in physical pixels, and a
 * region given in other units is compared against them unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using SeldaNix.Common.Native;

namespace SeldaNix.Common.Utilities
{
    public static class MonitorUtilities
    {
        /// <summary>
        /// The bit in dwFlags that marks the primary monitor.
        /// </summary>
        private const uint MONITORINFOF_PRIMARY = 0x1;

        [StructLayout(LayoutKind.Sequential)]
        private struct MONITORINFO
        {
            /// <summary>
            /// Set to the structure size before GetMonitorInfo is called, so the call knows which
            /// layout to fill.
            /// </summary>
            public int cbSize;
            public RECT rcMonitor;
            public RECT rcWork;
            public uint dwFlags;
        }

        private delegate bool MonitorEnumProc(IntPtr hMonitor, IntPtr hdcMonitor, IntPtr lprcMonitor, IntPtr dwData);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool EnumDisplayMonitors(IntPtr hdc, IntPtr lprcClip, MonitorEnumProc lpfnEnum, IntPtr dwData);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetMonitorInfo(IntPtr hMonitor, ref MONITORINFO lpmi);

        /// <summary>
        /// A display monitor: whether it is the primary one, and its work area in physical pixels.
        /// </summary>
        public sealed class MonitorInfo
        {
            public bool IsPrimary { get; set; }

            public RECT WorkArea { get; set; }
        }

        public static IList<MonitorInfo> GetMonitors()
        {
            var monitors = new List<MonitorInfo>();
            // The callback runs once per monitor before EnumDisplayMonitors returns, so the list
            // is complete by the time it is returned.
            EnumDisplayMonitors(IntPtr.Zero, IntPtr.Zero, (hMonitor, hdc, rect, data) =>
            {
                var info = new MONITORINFO { cbSize = Marshal.SizeOf(typeof(MONITORINFO)) };
                // A monitor whose info cannot be read is left out instead of failing the whole
                // list.
                if (GetMonitorInfo(hMonitor, ref info))
                {
                    monitors.Add(new MonitorInfo
                    {
                        IsPrimary = (info.dwFlags & MONITORINFOF_PRIMARY) != 0,
                        WorkArea = info.rcWork,
                    });
                }

                // Returning true moves the enumeration on to the next monitor.
                return true;
            }, IntPtr.Zero);

            return monitors;
        }

        /// <summary>
        /// Whether the region overlaps the work area of some monitor.
        /// </summary>
        public static bool IsRegionVisible(Rect region)
        {
            // Turns RECT edges into position and size. Left 1920, Top 0, Right 3840 and Bottom
            // 1040 become a 1920 by 1040 rectangle at (1920, 0). With no monitors listed, Any
            // gives false.
            return GetMonitors().Any(monitor => region.IntersectsWith(new Rect(
                monitor.WorkArea.Left,
                monitor.WorkArea.Top,
                monitor.WorkArea.Right - monitor.WorkArea.Left,
                monitor.WorkArea.Bottom - monitor.WorkArea.Top)));
        }
    }
}
