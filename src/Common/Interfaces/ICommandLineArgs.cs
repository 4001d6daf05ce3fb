using System.Collections.Generic;

namespace SeldaNix.Common.Interfaces
{
    /// <summary>
    /// Receives the command line arguments that the command line manager processes.
    /// </summary>
    public interface ICommandLineArgs
    {
        void Process(IList<string> args);
    }
}
