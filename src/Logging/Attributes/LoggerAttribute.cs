using System;

namespace SeldaNix.Logging.Attributes
{
    /// <summary>
    /// Names the logger of the class it is put on.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class LoggerAttribute : Attribute
    {
        public string Name { get; set; }
    }
}
