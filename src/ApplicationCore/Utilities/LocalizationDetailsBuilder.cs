/*
 * Fills one LocalizationDetails from CultureInfo values and returns that same instance from Build,
 * so setters called later still change it.
 */
using System.Globalization;
using SeldaNix.ApplicationCore.DTOs;

namespace SeldaNix.ApplicationCore.Utilities
{
    public class LocalizationDetailsBuilder
    {
        private readonly LocalizationDetails details = new LocalizationDetails();

        /// <summary>
        /// Keeps only the culture name, such as en-US. A null culture gives null.
        /// </summary>
        public void SetLocale(CultureInfo locale) => details.Locale = locale?.Name;

        public void SetLocaleOverridden(bool overridden) => details.IsLocaleOverridden = overridden;

        public void SetLanguage(CultureInfo language) => details.Language = language?.Name;

        public void SetLanguageOverridden(bool overridden) => details.IsLanguageOverridden = overridden;

        public LocalizationDetails Build() => details;
    }
}
