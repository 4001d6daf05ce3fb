/*
 * Persists a Branding object as JSON in the application data folder and pushes its logo bytes into
 * the hosting BlueWindow. The constructor hooks the window's Loaded event, so the saved file is
 * read and applied once the window has loaded. ApplyCustomBranding downloads the logo from its
 * URL, saves, then applies; ApplyDefaultBranding saves and applies an empty Branding. Every apply
 * goes through ApplyEnterpriseLogoChanges, which moves the call onto the window's dispatcher
 * thread.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using SeldaNix.DTOs;
using SeldaNix.Logging;
using SeldaNix.Interfaces;
using SeldaNix.Logging.Interfaces;
using SeldaNix.Common.UI.Controls;
using SeldaNix.Common.App.Config;
using Newtonsoft.Json;

namespace SeldaNix.Managers
{
    public class BrandingManager : IBrandingManager
    {
        /// <summary>
        /// Fixed file name inside ApplicationConstants.BaseDataPath that SaveBrandingData writes
        /// and LoadBrandingData reads; renaming it leaves a previously saved file unread.
        /// </summary>
        private const string BrandingFileName = "branding.json";
        private Window Window { get; }
        /// <summary>
        /// The window given to the constructor has to be a BlueWindow for logo updates to work,
        /// because this cast yields null for any other Window type.
        /// </summary>
        private BlueWindow BlueWindow => Window as BlueWindow;

        private readonly ILogger logger;

        public BrandingManager(Window window)
        {
            Window = window;
            // Saved branding is applied on Loaded, not at construction, so the window's visual
            // tree exists when the logo is set.
            Window.Loaded += Window_Loaded;
            logger = new LazyLogger<BrandingManager>();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ApplyEnterpriseLogoChanges(LoadBrandingData());
        }

        /// <summary>
        /// Returns false without touching the window when the branding is null, the download yields
        /// nothing, the save fails or anything throws. The downloaded bytes are stored on the
        /// caller's Branding object itself, and the window is updated only after the data is on
        /// disk.
        /// </summary>
        public bool ApplyCustomBranding(Branding branding)
        {
            if (branding == null)
            {
                logger.Error("Failed to set custom branding - No branding data was specified");
                return false;
            }

            try
            {
                // Download the binary data of the enterprise logo
                branding.EnterpriseLogoData = GetByteArrayFromUrl(branding.EnterpriseLogoUrl);

                // Fail if the logo data could not be acquired
                if (branding.EnterpriseLogoData == null)
                {
                    logger.Error("Failed to set custom branding - No branding data found at specified URL");
                    return false;
                }

                // Save the new branding data
                if (!SaveBrandingData(branding))
                {
                    logger.Error("Failed to set custom branding - Unable to save branding data");
                    return false;
                }

                // Update the window
                ApplyEnterpriseLogoChanges(branding);
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to set custom branding - {ex}");
                return false;
            }

            return true;
        }

        public bool ApplyDefaultBranding()
        {
            try
            {
                var defaultBranding = new Branding();

                // A save failure is only logged: the default look is still applied and the method
                // still returns true.
                if (!SaveBrandingData(defaultBranding))
                {
                    logger.Warn("Unable to save default branding data");
                    // Continue since the UI should still be updated
                }

                // Update the window
                ApplyEnterpriseLogoChanges(defaultBranding);
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to set default branding - {ex}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Swallows any download error and returns null instead, which ApplyCustomBranding treats
        /// as failure; a null URL makes DownloadData throw, so it also ends as null here.
        /// </summary>
        private byte[] GetByteArrayFromUrl(string url)
        {
            byte[] logoData = null;

            try
            {
                using (var client = new WebClient())
                {
                    logoData = client.DownloadData(url);
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to download branding data - {ex}");
            }

            return logoData;
        }

        /// <summary>
        /// Writes the whole Branding, including the downloaded bytes, which Json.NET stores as a
        /// base64 string. The directory must already exist because it is not created here. An
        /// existing file is overwritten, since StreamWriter opens it for a truncating write.
        /// </summary>
        private bool SaveBrandingData(Branding branding)
        {
            if (branding == null)
            {
                logger.Error("Failed to save branding data - No branding data specified");
                return false;
            }

            try
            {
                var path = ApplicationConstants.BaseDataPath;
                if (!Directory.Exists(path))
                {
                    logger.Error($"Failed to save branding data - Directory [{path}] does not exist");
                    return false;
                }

                var serializer = new JsonSerializer();
                using (var streamWriter = new StreamWriter(Path.Combine(path, BrandingFileName)))
                using (JsonWriter writer = new JsonTextWriter(streamWriter))
                {
                    serializer.Serialize(writer, branding);
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to save branding data - {ex}");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Never returns null: a missing folder or file, a file that deserializes to null (such as
        /// the literal null), or any read or parse error all yield a new Branding, so Window_Loaded
        /// can apply the result directly.
        /// </summary>
        private Branding LoadBrandingData()
        {
            try
            {
                var path = ApplicationConstants.BaseDataPath;
                var filePath = Path.Combine(path, BrandingFileName);
                if (Directory.Exists(path) && File.Exists(filePath))
                {
                    using (StreamReader streamReader = File.OpenText(filePath))
                    {
                        var serializer = new JsonSerializer();
                        return (Branding)serializer.Deserialize(streamReader, typeof(Branding)) ?? new Branding();
                    }
                }
                else
                {
                    logger.Info($"Failed to load branding data - Branding location [{ path } or { filePath }] is missing or invalid");
                }
            }
            catch (Exception ex)
            {
                logger.Error($"Failed to load branding data - {ex}");
            }

            return new Branding();
        }

        /// <summary>
        /// BlueWindow is a WPF object bound to its dispatcher thread, so from any other thread the
        /// update goes through a synchronous Invoke, and this method returns only after the logo
        /// has been set.
        /// </summary>
        private void ApplyEnterpriseLogoChanges(Branding branding)
        {
            if (Window == null)
            {
                throw new InvalidOperationException("No Window");
            }
            var dispatcher = Window.Dispatcher;
            if (dispatcher.CheckAccess())
            {
                BlueWindow.SetCustomBranding(branding.EnterpriseLogoData);
            }
            else
            {
                dispatcher.Invoke(() =>
                {
                    BlueWindow.SetCustomBranding(branding.EnterpriseLogoData);
                });
            }
        }
    }
}
