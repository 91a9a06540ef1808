/*
 * Caches CultureInfo objects by locale string so each name is resolved once, falling back to a
 * CustomCultureInfo when the runtime does not know the culture. The dictionary is static and
 * shared by every caller.
 */
using System;
using RamphastosLogging = ObriLin.Core.Logging.RamphastosLogging;
using System.Collections.Concurrent;
using System.Globalization;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Localization
{
    class CultureInfoCache
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(CultureInfoCache));
        /// <summary>
        /// Keys are compared exactly as given, so "de-CH" and "de-ch" become separate entries.
        /// </summary>
        private static ConcurrentDictionary<String, CultureInfo> CultureInfos = new ConcurrentDictionary<string, CultureInfo>();

        public static CultureInfo GetCultureInfo(String locale)
        {
            CultureInfo cultureInfo;
            if (!CultureInfos.TryGetValue(locale, out cultureInfo))
            {
                try
                {
                    cultureInfo = new CultureInfo(locale);
                }
                catch (CultureNotFoundException ex)
                {
                    // An unknown name such as "de-CH-acme" becomes a CustomCultureInfo built on
                    // "de-CH". If that parent is unknown too, its base constructor throws out of
                    // this catch.
                    cultureInfo = new CustomCultureInfo(locale);
                    Logger.Debug("Could not find culture '" + locale + "'. Will create a custom locale.", ex);
                }
                CultureInfos.TryAdd(locale, cultureInfo);
            }
            return cultureInfo;
        }
    }
}
