/*
 * Declares processing of argument lists, a read-only view of the last arguments, and adding or
 * removing watchers.
 */
using SeldaNix.Common.Interfaces;
using System.Collections.Generic;

namespace SeldaNix.Interfaces
{
    public interface ICommandLineManager
    {
        IReadOnlyList<string> LastCommandLineArguments { get; }

        void AddWatcher(ICommandLineArgs watcher);
        void RemoveWatcher(ICommandLineArgs watcher);

        void ProcessCommandLineArgs(IList<string> args);
    }
}
