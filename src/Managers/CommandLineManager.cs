/*
 * Keeps the latest command-line arguments and forwards each new set to registered watchers. The
 * constructors seed the stored arguments without notifying anyone; ProcessCommandLineArgs replaces
 * them and then calls each non-null watcher in registration order.
 */
using SeldaNix.Interfaces;
using SeldaNix.Common.Interfaces;

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SeldaNix.Managers
{
    sealed internal class CommandLineManager : ICommandLineManager
    {
        private readonly List<ICommandLineArgs> _commandLineWatchers = new List<ICommandLineArgs>();
        /// <summary>
        /// Each assignment stores a fresh copy, so later changes to the caller's array or list do
        /// not show up here.
        /// </summary>
        private IList<string> _lastCommandLineArguments = new List<string>();

        public CommandLineManager() : base()
        { }

        public CommandLineManager(string[] args) : this()
        {
            if (args != null)
            {
                _lastCommandLineArguments = new List<string>(args);
            }
        }

        public CommandLineManager(IList<string> args) : this()
        {
            if (args != null)
            {
                _lastCommandLineArguments = new List<string>(args);
            }
        }

        #region ICommandLineManager Implementation
        /// <summary>
        /// Wraps the current list, so a wrapper taken earlier sees a later clear by
        /// ProcessCommandLineArgs(null) but not a later replacement with a new list.
        /// </summary>
        public IReadOnlyList<string> LastCommandLineArguments => new ReadOnlyCollection<string>(_lastCommandLineArguments);

        /// <summary>
        /// Duplicates are not filtered, so a watcher added twice is called twice per
        /// ProcessCommandLineArgs; RemoveWatcher removes one occurrence per call.
        /// </summary>
        public void AddWatcher(ICommandLineArgs watcher)
        {
            if (watcher == null) { return; }
            _commandLineWatchers.Add(watcher);
        }

        public void RemoveWatcher(ICommandLineArgs watcher)
        {
            if (watcher == null) { return; }
            _commandLineWatchers.Remove(watcher);
        }

        public void ProcessCommandLineArgs(IList<string> args)
        {
            // Null clears the stored arguments and returns without calling any watcher.
            if (args == null)
            {
                _lastCommandLineArguments.Clear();
                return;
            }

            _lastCommandLineArguments = new List<string>(args);

            // Watchers run synchronously; adding or removing a watcher from inside Process would
            // change the list mid-enumeration and make this foreach throw.
            foreach (ICommandLineArgs watcher in _commandLineWatchers)
            {
                if (watcher == null) { continue; }

                watcher.Process(args);
            }
        }
        #endregion
    }
}
