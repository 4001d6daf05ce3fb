using ReactNative.Modules.Core;
using SeldaNix.ApplicationCore.Interfaces;
using SeldaNix.ApplicationCore.Managers;

namespace SeldaNix.ApplicationCore
{
    /// <summary>
    /// Gives the script side the application, system, window and shortcut managers.
    /// </summary>
    public class ApplicationCorePackage : IReactPackage
    {
        public IApplicationManager ApplicationManager { get; set; }

        public ISystemManager SystemManager { get; set; }

        public WindowManager WindowManager { get; set; }

        public ShortcutManager ShortcutManager { get; set; }
    }
}
