using SeldaNix.ApplicationCore.DTOs;

namespace SeldaNix.ApplicationCore.Interfaces
{
    public interface IApplicationManager
    {
        ApplicationDetails AppDetails { get; }
    }
}
