using ReactNative.Modules.Core;

namespace SeldaNix.Updater
{
    /// <summary>
    /// The script side's update module.
    /// </summary>
    public class NativeUpdatePackage : IReactPackage
    {
    }
}
