using ReactNative.Modules.Core;

namespace SeldaNix.ReactNative.UIComponents
{
    /// <summary>
    /// The application's own native view components.
    /// </summary>
    public class SeldaNixUIComponentsPackage : IReactPackage
    {
    }
}
