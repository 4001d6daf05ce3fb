/*
 * Disposable contract for handling generic, native and JavaScript exceptions that also exposes a
 * crash count and disposed state.
 */
using System;

namespace SeldaNix.Interfaces
{
    public interface IExceptionManager : IDisposable
    {
        bool IsDisposed { get; }
        int CrashesCount { get; }

        void HandleGenericException(Exception ex);
        void HandleNativeException(Exception e);
        void HandleJavascriptException(Exception e);
    }
}
