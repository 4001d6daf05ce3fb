using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using ReactNative;
using ReactNative.Modules.Core;

namespace SeldaNix.ReactExtensions
{
    /// <summary>
    /// Describes the script bundle and the native packages, and starts the React Native runtime
    /// with them.
    /// </summary>
    public abstract class ReactNativeHost : IDisposable
    {
        public abstract string MainComponentName { get; }

        public abstract string JavaScriptMainModuleName { get; }

        public abstract string JavaScriptBundleFile { get; }

        public abstract bool UseDeveloperSupport { get; }

        public abstract List<IReactPackage> Packages { get; }

        public ReactInstanceManager ReactInstanceManager { get; private set; }

        /// <summary>
        /// Loads the bundle with the packages and starts the main component with the launch props.
        /// </summary>
        public void Start(JObject initialProps)
        {
            ReactInstanceManager = new ReactInstanceManager(JavaScriptBundleFile, Packages);
            ReactInstanceManager.StartApplication(MainComponentName, initialProps);
        }

        public void Dispose()
        {
            ReactInstanceManager?.Dispose();
            ReactInstanceManager = null;
        }
    }
}
