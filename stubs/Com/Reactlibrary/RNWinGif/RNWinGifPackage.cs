// Stand-in for the RNWinGif React Native Windows package.
namespace Com.Reactlibrary.RNWinGif
{
    using ReactNative.Modules.Core;

    /// <summary>
    /// The GIF React Native package.
    /// </summary>
    public class RNWinGifPackage : IReactPackage
    {
    }
}
