using System;
using System.Runtime.InteropServices;

namespace SeldaNix.Common.Native
{
    /// <summary>
    /// The Win32 WINDOWPOS that WM_WINDOWPOSCHANGING points to.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct WINDOWPOS
    {
        public IntPtr hwnd;
        public IntPtr hwndInsertAfter;
        public int x;
        public int y;
        public int cx;
        public int cy;
        public SWP flags;
    }
}
