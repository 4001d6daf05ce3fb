/*
 * The contract consumers use to read the application details and crash count, and to ask for a
 * restart or shutdown.
 */
using SeldaNix.ApplicationCore.DTOs;

namespace SeldaNix.ApplicationCore.Interfaces
{
    public interface IApplicationManager
    {
        ApplicationDetails AppDetails { get; }

        int CrashesCount { get; }

        void Restart(RestartParams restartParams);

        void Shutdown(ShutdownParams shutdownParams);
    }
}
