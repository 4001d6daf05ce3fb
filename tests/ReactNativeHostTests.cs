/*
 * Checks AppReactNativeHost: the bundle file it hands out, the registry of native packages it
 * keeps, and starting and disposing the runtime. It also checks that script errors travel through
 * JSCrashReporterPackage to a registered handler. Packages are added by name, looked up by type or
 * name, and released through DisposePackages. Start creates the ReactInstanceManager, and Dispose
 * clears it again.
 */
using System;
using System.IO;
using ReactNative.Modules.Core;
using SeldaNix.Bootstrapper;
using SeldaNix.Exceptions;
using SeldaNix.JSCrashReporter;
using SeldaNix.ProtocolHandler;
using SeldaNix.ReactExtensions;
using Xunit;

namespace SeldaNix.Tests
{
    public class ReactNativeHostTests
    {
        /// <summary>
        /// An empty package that records whether Dispose ran, to show that DisposePackages reaches
        /// packages implementing IDisposable.
        /// </summary>
        private sealed class DisposablePackage : IReactPackage, IDisposable
        {
            public bool IsDisposed { get; private set; }

            public void Dispose() => IsDisposed = true;
        }

        [Fact]
        public void BundleFileIsGivenWhenPresentAndRefusedWhenMissingOrEmpty()
        {
            var host = new AppReactNativeHost();
            var bundleFile = host.JavaScriptBundleFile;
            // The bundle's bytes are saved so the finally block can restore the file after it is
            // emptied and deleted, since the other host tests read it.
            var bundle = File.ReadAllBytes(bundleFile);
            Assert.NotEmpty(bundle);
            try
            {
                File.WriteAllBytes(bundleFile, new byte[0]);
                // The bundle file is checked each time the property is read. An empty file and a
                // missing file both throw ApplicationBundleException.
                Assert.Throws<ApplicationBundleException>(() => host.JavaScriptBundleFile);

                File.Delete(bundleFile);
                Assert.Throws<ApplicationBundleException>(() => host.JavaScriptBundleFile);
            }
            finally
            {
                File.WriteAllBytes(bundleFile, bundle);
            }
        }

        [Fact]
        public void PackagesAreFoundListedAndDisposed()
        {
            var host = new AppReactNativeHost();
            var firstHandler = new SeldadorProtocolHandlerPackage();
            var disposable = new DisposablePackage();
            host.AddPackage("ProtocolHandler", firstHandler);
            // An entry can be added with a name and no package object.
            host.AddPackage(new NativePackageEntry { PackageName = "Empty" });
            host.AddPackage("Disposable", disposable);
            // A second package under an existing name does not change what lookups return: both
            // lookups below still give the first handler.
            host.AddPackage("ProtocolHandler", new SeldadorProtocolHandlerPackage());

            Assert.Same(firstHandler, host.GetPackage<SeldadorProtocolHandlerPackage>());
            Assert.Same(firstHandler, host.GetPackage("ProtocolHandler"));
            // Asking for a type with no registered package gives null rather than throwing.
            Assert.Null(host.GetPackage<JSCrashReporterPackage>());
            // The listing holds three entries and none is null, although the Empty entry was added
            // without a package.
            Assert.Equal(3, host.Packages.Count);
            Assert.DoesNotContain(null, host.Packages);

            host.DisposePackages();
            Assert.True(disposable.IsDisposed);
        }

        [Fact]
        public void HostStartsTheRuntimeWithTheBundleAndLaunchProps()
        {
            var host = new AppReactNativeHost();
            host.AddPackage("ProtocolHandler", new SeldadorProtocolHandlerPackage());
            var props = new Newtonsoft.Json.Linq.JObject { ["appDetails"] = "details" };

            host.Start(props);

            // Start uses blue as the main component and passes on the props object itself. It
            // loads the bundle file's text as the source and registers the one added package.
            Assert.Equal("blue", host.ReactInstanceManager.MainComponentName);
            Assert.Same(props, host.ReactInstanceManager.InitialProps);
            Assert.Equal(File.ReadAllText(host.JavaScriptBundleFile), host.ReactInstanceManager.BundleSource);
            Assert.Single(host.ReactInstanceManager.Packages);
            // Disposing the host releases the runtime, leaving ReactInstanceManager null.
            host.Dispose();
            Assert.Null(host.ReactInstanceManager);
        }

        [Fact]
        public void ScriptErrorsReachTheRegisteredHandler()
        {
            var package = new JSCrashReporterPackage();
            Exception received = null;
            package.RegisterErrorHandler(e => received = e);

            // The reported exception reaches the earlier registered handler as the same object,
            // not a wrapper.
            var error = new InvalidOperationException("undefined is not a function");
            package.ReportError(error);

            Assert.Same(error, received);
        }
    }
}
