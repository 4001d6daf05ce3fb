/*
 * Reads the cursor position through the Win32 GetCursorPos call and returns it as a WPF Point,
 * keeping physical pixels with no conversion to device-independent units.
 */
using System.Runtime.InteropServices;
using System.Windows;

namespace SeldaNix.Common.Utilities
{
    public static class MouseUtilities
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct POINT
        {
            /// <summary>
            /// The field order matches the Win32 POINT layout, and sequential layout keeps that
            /// order.
            /// </summary>
            public int X;
            public int Y;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetCursorPos(out POINT point);

        /// <summary>
        /// The cursor position on the screen, in physical pixels.
        /// </summary>
        public static Point GetMousePosition()
        {
            GetCursorPos(out POINT point);
            return new Point(point.X, point.Y);
        }
    }
}
