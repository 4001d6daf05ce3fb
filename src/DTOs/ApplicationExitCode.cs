/*
 * Process exit codes: zero is normal, 1–4 are launch, startup or storage failures, 100 is
 * unhandled exceptions, and 8888–8889 are restart or shutdown requests.
 */
namespace SeldaNix.DTOs
{
    public enum ApplicationExitCode
    {
        Normal = 0,
        ApplicationLaunchCheckFailure = 1,
        ApplicationAlreadyRunning = 2,
        ApplicationStartupCheckFailure = 3,
        LocalStorageException = 4,
        UnhandledException = 100,
        RestartRequested = 8888,
        ShutdownRequested = 8889,
    }
}
