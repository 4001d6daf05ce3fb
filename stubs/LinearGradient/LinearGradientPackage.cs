// Stand-in for the react-native-linear-gradient Windows package.
namespace LinearGradient
{
    using ReactNative.Modules.Core;

    /// <summary>
    /// The linear gradient React Native package.
    /// </summary>
    public class LinearGradientPackage : IReactPackage
    {
    }
}
