namespace SeldaNix.Common.Native
{
    /// <summary>
    /// The window messages the shell handles.
    /// </summary>
    public enum WM
    {
        WM_WINDOWPOSCHANGING = 0x0046,
        WM_SYSCOMMAND = 0x0112,
        WM_EXITSIZEMOVE = 0x0232,
    }
}
