/*
 * Supplies the React Native host settings for this application: a fixed main component and module
 * name, developer support turned off, and a bundle path under the application base directory that
 * is validated every time it is read. Native packages are registered by name through AddPackage,
 * looked up by name or by type, exposed through the Packages property and disposed together by
 * DisposePackages. The constructor logs the fixed settings, including IsBundled, but does not read
 * the bundle path.
 */
using SeldaNix.Common.App.Config;
using SeldaNix.Exceptions;
using SeldaNix.Logging;
using SeldaNix.Logging.Attributes;
using SeldaNix.Logging.Interfaces;
using SeldaNix.ReactExtensions;
using ReactNative.Modules.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SeldaNix.Bootstrapper
{
    [Logger(Name = "ReactNativeHost")]
    class AppReactNativeHost : ReactNativeHost
    {
        /// <summary>
        /// Always true, since GetIsBundled has no other branch.
        /// </summary>
        public bool IsBundled => GetIsBundled();

        private readonly ILogger Logger = new LazyLogger<AppReactNativeHost>();

        /// <summary>
        /// Kept in insertion order with no duplicate check, so two entries may share a name and the
        /// name lookup returns the first one.
        /// </summary>
        private readonly List<NativePackageEntry> packages = new List<NativePackageEntry>();

        public AppReactNativeHost()
        {
            PrintReactNativeHostInfo();
        }

        public override string MainComponentName => "blue"; // Do not change without changing RCTRootView on the JS side!
        public override string JavaScriptMainModuleName => "index.windows";
        /// <summary>
        /// Evaluated on every read: each access rebuilds the path, logs it and validates the file
        /// again, throwing ApplicationBundleException when the file is missing or empty.
        /// </summary>
        public override string JavaScriptBundleFile => GetJavaScriptBundleFile();
        public override bool UseDeveloperSupport => false;
        /// <summary>
        /// A new list is built on every read, so changing the returned list does not affect the
        /// registered packages.
        /// </summary>
        public override List<IReactPackage> Packages => GetReactPackagesList();

        internal IReactPackage AddPackage(string packageName, IReactPackage package)
        {
            // A null, empty or whitespace-only name is rejected before any entry is built.
            if (string.IsNullOrWhiteSpace(packageName))
                throw new ArgumentException("Package name is required");

            if (package == null)
                throw new ArgumentNullException(nameof(package));

            return AddPackage(new NativePackageEntry {PackageName = packageName, Package = package});
        }

        internal IReactPackage AddPackage(NativePackageEntry packageEntry)
        {
            if (packageEntry == null)
                throw new ArgumentNullException(nameof(packageEntry));

            Logger.Trace($"Adding package[{packageEntry.PackageName}]...");

            packages.Add(packageEntry);
            return packageEntry.Package;
        }

        /// <summary>
        /// InvariantCulture comparison is case-sensitive, so "Core" does not find an entry named
        /// "core"; returns null when no entry matches.
        /// </summary>
        internal IReactPackage GetPackage(string packageName)
        {
            var foundPackageEntry = packages?.FirstOrDefault(p =>
                string.Compare(packageName, p.PackageName, StringComparison.InvariantCulture) == 0);
            return foundPackageEntry?.Package;
        }

        /// <summary>
        /// Returns the first registered package assignable to T, in insertion order, or default(T)
        /// when none is; when several packages implement the same interface, the earliest one added
        /// wins.
        /// </summary>
        internal T GetPackage<T>()
        {
            if (packages == null || packages.Count == 0)
                return default;

            foreach (var package in packages)
            {
                if (package.Package is T result)
                    return result;
            }

            return default;
        }

        /// <summary>
        /// Only packages implementing IDisposable are disposed; the entries stay in the list, so
        /// Packages still returns them afterwards.
        /// </summary>
        internal void DisposePackages()
        {
            if (packages == null)
                return;

            foreach (var packageEntry in packages)
            {
                if (packageEntry?.Package == null)
                    continue;

                if (packageEntry.Package is IDisposable disposablePackage)
                    disposablePackage.Dispose();
            }
        }

        private void PrintReactNativeHostInfo()
        {
            Logger.Info($"React ComponentName[{MainComponentName}]");
            Logger.Info($"React JavaScriptMainModuleName[{JavaScriptMainModuleName}]");
            Logger.Info($"React Bundled[{IsBundled}]");
            Logger.Info($"React DeveloperSupport[{UseDeveloperSupport}]");
        }

        private bool GetIsBundled()
        {
            return true;
        }

        /// <summary>
        /// Checks run in order: blank name, invalid path characters, FileInfo construction,
        /// existence, then size. Each failure is logged and thrown as ApplicationBundleException,
        /// which App shows with its bundle-specific message.
        /// </summary>
        private void ValidateJavaScriptBundleFile(string bundleFilename)
        {
            if (string.IsNullOrWhiteSpace(bundleFilename))
            {
                Logger.Error("The application bundle reference location is empty...");
                throw new ApplicationBundleException("No application bundle was specified!");
            }

            if (bundleFilename.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                Logger.Error("The application bundle reference location is invalid...");
                throw new ApplicationBundleException("An invalid application bundle reference was specified");
            }

            FileInfo fileInfo;
            try
            {
                // Access, path-length, format and any other construction failures are each
                // wrapped, keeping the original exception as the inner exception.
                fileInfo = new FileInfo(bundleFilename);
            }
            catch (System.Security.SecurityException ex)
            {
                Logger.Error("The application bundle reference location is not accessible " +
                             $"with error: {ex.Message}");
                throw new ApplicationBundleException("Application bundle is not accessible", ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.Error("The application bundle reference location is not accessible " +
                             $"with error: {ex.Message}");
                throw new ApplicationBundleException("Application bundle is not accessible", ex);
            }
            catch (PathTooLongException ex)
            {
                Logger.Error("The application bundle reference location is too long...");
                throw new ApplicationBundleException("An invalid application bundle was specified", ex);
            }
            catch (NotSupportedException ex)
            {
                Logger.Error("The application bundle reference location is invalid...");
                throw new ApplicationBundleException("An invalid application bundle was specified", ex);
            }
            catch (Exception ex)
            {
                Logger.Error("The application bundle reference location is invalid...");
                throw new ApplicationBundleException("An invalid application bundle was specified", ex);
            }

            if (!fileInfo.Exists)
            {
                Logger.Error("The application bundle reference does not exist...");
                throw new ApplicationBundleException("Application bundle was not found");
            }

            // A zero-byte file is rejected even though it exists.
            if (fileInfo.Length <= 0)
            {
                Logger.Error("The application bundle is empty...");
                throw new ApplicationBundleException("Application bundle is empty");
            }
        }

        private string GetJavaScriptBundleFile()
        {
            // The name is built by plain concatenation; with base directory C:\App\ it becomes
            // C:\App\\ReactAssets/index.windows.bundle, and validation runs on that exact string.
            string bundleFilename = AppDomain.CurrentDomain.BaseDirectory + @"\ReactAssets/index.windows.bundle";
          
            Logger.Info($"The JavaScript bundle reference: [{bundleFilename}]");

            ValidateJavaScriptBundleFile(bundleFilename);
            return bundleFilename;
        }

        private List<IReactPackage> GetReactPackagesList()
        {
            // Entries whose package is null are skipped.
            if (packages == null || packages.Count == 0)
                return new List<IReactPackage>();

            return packages
                .Where(packageEntry => packageEntry?.Package != null)
                .Select(packageEntry => packageEntry.Package)
                .ToList();
        }
    }
}
