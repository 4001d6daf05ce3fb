using System;
using System.Reflection;
using SeldaNix.Diagnostics.Managers;
using SeldaNix.Logging.Attributes;
using SeldaNix.Logging.Interfaces;

namespace SeldaNix.Logging
{
    /// <summary>
    /// A logger that can be made before any logger manager exists: each line goes to the manager
    /// that is current when it is written, and is dropped while none is.
    /// </summary>
    public class LazyLogger : ILogger
    {
        private readonly string name;

        public LazyLogger(string name)
        {
            this.name = name;
        }

        public void Trace(string message) => LoggerManager.Current?.GetLogger(name).Trace(message);

        public void Debug(string message) => LoggerManager.Current?.GetLogger(name).Debug(message);

        public void Info(string message) => LoggerManager.Current?.GetLogger(name).Info(message);

        public void Warn(string message) => LoggerManager.Current?.GetLogger(name).Warn(message);

        public void Error(string message) => LoggerManager.Current?.GetLogger(name).Error(message);

        public void Fatal(string message) => LoggerManager.Current?.GetLogger(name).Fatal(message);
    }

    /// <summary>
    /// A lazy logger named by T's [Logger] attribute, or else by T's name.
    /// </summary>
    public class LazyLogger<T> : LazyLogger
    {
        public LazyLogger() : base(typeof(T).GetCustomAttribute<LoggerAttribute>()?.Name ?? typeof(T).Name)
        {
        }
    }
}
