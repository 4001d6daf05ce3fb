using System;

namespace SeldaNix.Common.Native
{
    /// <summary>
    /// The SetWindowPos flags the shell reads.
    /// </summary>
    [Flags]
    public enum SWP : uint
    {
        SWP_NOMOVE = 0x0002,
        SWP_FRAMECHANGED = 0x0020,
    }
}
