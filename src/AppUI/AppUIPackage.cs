/*
 * Keeps the application manager passed to the constructor, which cannot change afterwards. The
 * window manager starts null and can be set or replaced at any time.
 */
using ReactNative.Modules.Core;
using SeldaNix.ApplicationCore.Interfaces;
using SeldaNix.ApplicationCore.Managers;

namespace SeldaNix.AppUI
{
    /// <summary>
    /// The script side's window module.
    /// </summary>
    public class AppUIPackage : IReactPackage
    {
        public AppUIPackage(IApplicationManager applicationManager)
        {
            ApplicationManager = applicationManager;
        }

        public IApplicationManager ApplicationManager { get; }

        public WindowManager WindowManager { get; set; }
    }
}
