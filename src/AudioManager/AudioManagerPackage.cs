using ReactNative.Modules.Core;

namespace SeldaNix.AudioManager
{
    /// <summary>
    /// The script side's audio device module.
    /// </summary>
    public class AudioManagerPackage : IReactPackage
    {
    }
}
