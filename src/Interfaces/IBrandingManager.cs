/*
 * Applies custom or default branding; each call returns a boolean result.
 */
using SeldaNix.DTOs;

namespace SeldaNix.Interfaces
{
    public interface IBrandingManager
    {
        bool ApplyCustomBranding(Branding brandingData);

        bool ApplyDefaultBranding();
    }
}
