// Stand-in for React Native for Windows (WPF): the main built-in package.
namespace ReactNative.Shell
{
    using ReactNative.Modules.Core;

    /// <summary>
    /// The main React Native package.
    /// </summary>
    public class MainReactPackage : IReactPackage
    {
    }
}
