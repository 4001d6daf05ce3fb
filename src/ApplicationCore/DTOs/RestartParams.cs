namespace SeldaNix.ApplicationCore.DTOs
{
    /// <summary>
    /// What the script side passes with a restart request.
    /// </summary>
    public class RestartParams
    {
    }
}
