// Stand-in for HockeyApp crash reporting (a retired service): a plain local client that keeps crash files
// in a local folder and, having no service to send to, deletes them when asked to send.
namespace Microsoft.HockeyApp
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// Writes crash files locally.
    /// </summary>
    public sealed class HockeyClient : IHockeyClient
    {
        private string appIdentifier;
        private string contactUser;
        private string contactEmail;

        private HockeyClient()
        {
        }

        /// <summary>
        /// The shared client.
        /// </summary>
        public static IHockeyClient Current { get; } = new HockeyClient();

        /// <summary>
        /// Whether <see cref="Configure"/> was called.
        /// </summary>
        public bool IsTelemetryInitialized { get; private set; }

        private string CrashFolder => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HockeyApp", appIdentifier);

        /// <summary>
        /// Keeps the app id and marks the client initialized.
        /// </summary>
        public HockeyClient Configure(string appIdentifier)
        {
            this.appIdentifier = appIdentifier;
            IsTelemetryInitialized = true;
            return this;
        }

        /// <summary>
        /// Keeps the contact user and email.
        /// </summary>
        public HockeyClient SetContactInfo(string user, string email)
        {
            contactUser = user;
            contactEmail = email;
            return this;
        }

        /// <summary>
        /// Writes a new crash file for the exception.
        /// </summary>
        public void HandleException(Exception ex)
        {
            string folder = CrashFolder;
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, Guid.NewGuid().ToString("N") + ".log"), new[]
            {
                "Date: " + DateTime.Now.ToString("o"),
                "User: " + contactUser,
                ex?.ToString(),
            });
        }

        /// <summary>
        /// Lists the crash files' names.
        /// </summary>
        public Task<IEnumerable<string>> GetCrashFileNamesAsync()
        {
            return Task.FromResult(GetCrashFiles().Select(Path.GetFileName));
        }

        /// <summary>
        /// Deletes the crash files; true when there were any.
        /// </summary>
        public Task<bool> SendCrashesAsync(bool sendAutomatically)
        {
            string[] files = GetCrashFiles();
            foreach (var file in files)
            {
                File.Delete(file);
            }

            return Task.FromResult(files.Length > 0);
        }

        private string[] GetCrashFiles()
        {
            string folder = CrashFolder;
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.log") : new string[0];
        }
    }
}
