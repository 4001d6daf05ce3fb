/*
 * Starts the application in a fixed order driven by Run: host, shell, native packages, package
 * configuration, shell initialization, then host start. Subclasses supply the creation steps and
 * may override the rest. DisposeAsync releases packages before the host.
 */
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json.Linq;

namespace SeldaNix.ReactExtensions
{
    /// <summary>
    /// Creates the host, the shell and the native packages, configures the packages, shows the
    /// shell and starts the host, in that order.
    /// </summary>
    public abstract class ReactNativeBootstrapper
    {
        private JObject initialProps;

        public Window Shell { get; private set; }

        public ReactNativeHost ReactNativeHost { get; private set; }

        public string[] Arguments { get; private set; }

        public abstract void Run(string[] arguments);

        public void Run(string[] arguments, JObject initialProps)
        {
            Arguments = arguments;
            // Kept for InitializeReactNativeHost, which runs last and passes these props to the
            // host's Start.
            this.initialProps = initialProps;

            ReactNativeHost = CreateReactNativeHost();
            Shell = CreateShell();
            CreateNativePackages();
            ConfigureNativePackages();
            InitializeShell();
            // Runs after the shell and packages are ready; Start is what loads the bundle.
            InitializeReactNativeHost();
        }

        /// <summary>
        /// Disposes the native packages, then the host.
        /// </summary>
        public Task DisposeAsync()
        {
            DisposeNativePackages();
            // The null check lets DisposeAsync run even if Run never created a host.
            ReactNativeHost?.Dispose();
            // All disposal above is synchronous, so the task is already complete when returned.
            return Task.CompletedTask;
        }

        protected abstract ReactNativeHost CreateReactNativeHost();

        protected abstract Window CreateShell();

        protected abstract void CreateNativePackages();

        protected virtual void ConfigureNativePackages()
        {
        }

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeReactNativeHost()
        {
            ReactNativeHost.Start(initialProps);
        }

        protected virtual void DisposeNativePackages()
        {
        }
    }
}
