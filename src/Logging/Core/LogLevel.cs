using System;

namespace SeldaNix.Logging.Core
{
    /// <summary>
    /// The logging levels, from the most to the least detailed.
    /// </summary>
    public sealed class LogLevel
    {
        public static readonly LogLevel Trace = new LogLevel("TRACE");
        public static readonly LogLevel Debug = new LogLevel("DEBUG");
        public static readonly LogLevel Info = new LogLevel("INFO");
        public static readonly LogLevel Warn = new LogLevel("WARN");
        public static readonly LogLevel Error = new LogLevel("ERROR");
        public static readonly LogLevel Fatal = new LogLevel("FATAL");

        private static readonly LogLevel[] Levels = { Trace, Debug, Info, Warn, Error, Fatal };

        private LogLevel(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// Reads a level name in any case; a missing or unknown name gives Info.
        /// </summary>
        public static LogLevel Convert(string name)
        {
            return Array.Find(Levels, level => string.Equals(level.Name, name?.Trim(), StringComparison.OrdinalIgnoreCase)) ?? Info;
        }
    }
}
