using ReactNative.Modules.Core;

namespace SeldaNix.ReactExtensions
{
    /// <summary>
    /// A native package and the name it is registered under.
    /// </summary>
    public class NativePackageEntry
    {
        public string PackageName { get; set; }

        public IReactPackage Package { get; set; }
    }
}
