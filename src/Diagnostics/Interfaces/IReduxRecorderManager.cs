namespace SeldaNix.Diagnostics.Interfaces
{
    /// <summary>
    /// Records the script side's redux actions to a log of their own.
    /// </summary>
    public interface IReduxRecorderManager
    {
    }
}
