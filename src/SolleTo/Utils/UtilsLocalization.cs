/*
 * String extension that looks up the localisation for a key and formats it with any arguments
 * given.
 */
using System.Diagnostics;
using SolleTo.Content;
using SolleTo.Infrastructure;
using SolleTo.Infrastructure.FileSystem;
using Debug = UnityEngine.Debug;

namespace SolleTo.Utils
{
    public static class UtilsLocalization
    {
        public static string Localize (this string text, params object[] prms)
        {

            var localization = Localisations.Get(text);
            // With no arguments the looked-up text is returned unformatted, so any braces in it
            // stay literal.
            if (prms.Length > 0)
                localization = string.Format (localization, prms);
            return localization;
        }
    }
}
