using System.Collections.Generic;

namespace SeldaNix.Interfaces
{
    /// <summary>
    /// An application that receives the arguments of later launches.
    /// </summary>
    public interface ISingleInstanceApp
    {
        bool OnSecondInstanceSignalReceived(IList<string> args);
    }
}
