using System;
using SeldaNix.ApplicationCore.Interfaces;

namespace SeldaNix.ApplicationCore.Managers
{
    /// <summary>
    /// The system services the script side uses; it holds nothing that needs releasing yet.
    /// </summary>
    public sealed class SystemManager : ISystemManager, IDisposable
    {
        public void Dispose()
        {
        }
    }
}
