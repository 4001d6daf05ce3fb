// Stand-in for React Native for Windows (WPF): the package marker interface.
namespace ReactNative.Modules.Core
{
    /// <summary>
    /// Marks a React Native package.
    /// </summary>
    public interface IReactPackage
    {
    }
}
