using System;
using System.Globalization;
using System.Threading;
using IRManager.Configuration;

namespace IRManager.I18N
{
    /// <summary>
    /// Switches the language of the program's messages
    /// </summary>
    public static class LanguageManager
    {
        private static readonly string[] _cultureNames = { "fr", "de", "en", "it" };

        /// <summary>
        /// Takes the index of a Language member; any other value, such as the -1 of an empty
        /// selection, changes nothing.
        /// </summary>
        public static void ChangeLanguage(int language)
        {
            if (!Enum.IsDefined(typeof(Language), language))
            {
                return;
            }
            CultureInfo culture = new CultureInfo(_cultureNames[language]);
            Thread.CurrentThread.CurrentUICulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
