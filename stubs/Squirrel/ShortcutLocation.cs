// Stand-in for Squirrel (install/update framework): shortcut locations.
namespace Squirrel
{
    using System;

    /// <summary>
    /// Where a shortcut lives.
    /// </summary>
    [Flags]
    public enum ShortcutLocation
    {
        /// <summary>
        /// The desktop.
        /// </summary>
        Desktop = 1,

        /// <summary>
        /// The Start Menu programs folder.
        /// </summary>
        StartMenu = 2,

        /// <summary>
        /// The startup folder.
        /// </summary>
        Startup = 4,
    }
}
