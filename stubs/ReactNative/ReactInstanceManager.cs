// Stand-in for React Native for Windows (WPF): a plain instance manager that runs no script and renders nothing.
namespace ReactNative
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Newtonsoft.Json.Linq;
    using ReactNative.Modules.Core;

    /// <summary>
    /// Holds a bundle, its packages and the started application.
    /// </summary>
    public sealed class ReactInstanceManager : IDisposable
    {
        /// <summary>
        /// Reads the bundle file and keeps the packages.
        /// </summary>
        public ReactInstanceManager(string javaScriptBundleFile, IReadOnlyList<IReactPackage> packages)
        {
            JavaScriptBundleFile = javaScriptBundleFile;
            Packages = packages;
            BundleSource = File.ReadAllText(javaScriptBundleFile);
        }

        /// <summary>
        /// The bundle file path.
        /// </summary>
        public string JavaScriptBundleFile { get; }

        /// <summary>
        /// The bundle file text.
        /// </summary>
        public string BundleSource { get; private set; }

        /// <summary>
        /// The packages.
        /// </summary>
        public IReadOnlyList<IReactPackage> Packages { get; private set; }

        /// <summary>
        /// The started component's name.
        /// </summary>
        public string MainComponentName { get; private set; }

        /// <summary>
        /// The started component's initial properties.
        /// </summary>
        public JObject InitialProps { get; private set; }

        /// <summary>
        /// Keeps the component name and initial properties.
        /// </summary>
        public void StartApplication(string mainComponentName, JObject initialProps)
        {
            MainComponentName = mainComponentName;
            InitialProps = initialProps;
        }

        /// <summary>
        /// Drops the bundle source, packages and properties.
        /// </summary>
        public void Dispose()
        {
            BundleSource = null;
            Packages = null;
            InitialProps = null;
        }
    }
}
