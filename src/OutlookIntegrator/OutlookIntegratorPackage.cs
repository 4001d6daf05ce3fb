using ReactNative.Modules.Core;

namespace SeldaNix.OutlookIntegrator
{
    /// <summary>
    /// The script side's calendar integration module.
    /// </summary>
    public class OutlookIntegratorPackage : IReactPackage
    {
    }
}
