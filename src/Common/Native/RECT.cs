using System.Runtime.InteropServices;

namespace SeldaNix.Common.Native
{
    /// <summary>
    /// The Win32 RECT, in physical pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public int X => Left;

        public int Y => Top;
    }
}
