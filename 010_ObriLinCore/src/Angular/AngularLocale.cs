/*
 * Loads Angular locale scripts stored as manifest resources in registered provider assemblies,
 * keyed by lower-case locale id. Providers sit in a static map from assembly full name to resource
 * namespace, and the static constructor seeds it with the core assembly. Lookups scan the
 * providers in enumeration order and stop at the first matching resource. A missing locale logs a
 * warning and falls back to the core assembly's en-us script. The CultureInfo overload also
 * rewrites the script's DECIMAL_SEP entry to that culture's decimal separator.
 */
using ObriLin.Core.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace ObriLin.Core.Angular
{
    public static class AngularLocale
    {
        /// <summary>
        /// Matches the DECIMAL_SEP entry whose value is a single character, as in "DECIMAL_SEP":
        /// ".".
        /// </summary>
        private static Regex rgx = new Regex(".?(\"DECIMAL_SEP\": \").(\")+");
        /// <summary>
        /// Maps each assembly full name to the namespace used when building resource names for that
        /// assembly.
        /// </summary>
        private static readonly Dictionary<string, string> AngularLocalProviderAssemblies = new Dictionary<string, string>();
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(AngularLocale));
        private static readonly Assembly RamphastosCoreAssembly = typeof(AngularLocale).Assembly;

        static AngularLocale()
        {
            RegisterDefaultProvider();
        }
        private static void RegisterDefaultProvider()
        {
            // GetExecutingAssembly() is this class's own assembly, registered under the namespace
            // "ObriLin.Core".
            RegisterLocalProvider(Assembly.GetExecutingAssembly(), "ObriLin.Core");
        }

        /// <summary>
        /// Register an angular locale provider by providing an assembly and the corresponding assembly namespace of the resources
        /// </summary>
        public static void RegisterLocalProvider(Assembly assembly, string assemblyNamespace = null)
        {
            var assemblyName = assembly.FullName;
            if (assemblyNamespace == null)
            {
                assemblyNamespace = assembly.GetName().Name;
            }
            // Registering the same assembly again keeps the first namespace and does not throw.
            if (!AngularLocalProviderAssemblies.ContainsKey(assemblyName))
            {
                AngularLocalProviderAssemblies.Add(assemblyName, assemblyNamespace);
            }
        }

        /// <summary>
        /// Clears all registered local providers. NOTE: Only "ObriLin.Core" will be added again
        /// </summary>
        public static void ClearLocalProviders()
        {
            AngularLocalProviderAssemblies.Clear();
            RegisterDefaultProvider();
        }
        /// <returns>The locale was successfully loaded</returns>
        internal static bool CreateAngularLocaleFile(CultureInfo cultureInfo, out string localeFileContent)
        {
            string localeId = ToAngularLocaleId(cultureInfo);
            bool result = TryLoadLocaleById(out localeFileContent, localeId);
            // This also runs on the en-us fallback, so the fallback script still carries the
            // requested culture's decimal separator.
            EnsureCulture(ref localeFileContent, cultureInfo);

            return result;
        }

        /// <summary>
        /// Unlike the CultureInfo overload, the loaded text keeps its own decimal separator.
        /// </summary>
        public static bool CreateAngularLocaleFile(string locale, out string localeFileContent)
        {
            return TryLoadLocaleById(out localeFileContent, locale);
        }

        /// <summary>
        /// Creates the locale file by matching if possibe the angular locale file for the given list of locales
        /// </summary>
        /// <returns>The locale was successfully loaded</returns>
        public static bool CreateAngularLocaleFile(List<string> locales, out string localeFileContent)
        {
            foreach (var locale in locales)
            {
                if (TryLoadLocaleById(out localeFileContent, locale))
                {
                    return true;
                }
            }
            // With no match, or an empty list, the en-us content is loaded and false is returned.
            TryLoadLocaleById(out localeFileContent, "en-us");
            return false;
        }

        private static string ToAngularLocaleId(CultureInfo cultureInfo)
        {
            // For example, culture de-DE gives the id "de-de".
            return cultureInfo.ToString().ToLower();
        }

        private static void EnsureCulture(ref string localeFileContent, CultureInfo cultureInfo)
        {
            string decimalSeparator = cultureInfo.NumberFormat.NumberDecimalSeparator;
            localeFileContent = rgx.Replace(localeFileContent, "\"DECIMAL_SEP\": \"" + decimalSeparator + "\"");
        }

        private static bool TryLoadLocaleById(out string localeFileContent, string id)
        {
            var result = true;
            id = id.ToLower(CultureInfo.InvariantCulture);
            // For id "de-de" this gives Angular.locale.angular-locale_de-de.js, which
            // GetResourceName combines with each provider's namespace.
            string resourceFileName = $"Angular.locale.angular-locale_{id}.js";
            string resourceName = null;
            localeFileContent = null;

            foreach (var kvp in AngularLocalProviderAssemblies)
            {
                // Each provider assembly is loaded by full name again on every lookup.
                var assembly = Assembly.Load(kvp.Key);
                resourceName = RamphastosResourceGetter.GetResourceName(kvp.Value, resourceFileName);

                if (assembly.GetManifestResourceNames().Any(s => s == resourceName))
                {
                    localeFileContent = RamphastosResourceGetter.GetResourceString(assembly, resourceName);
                    break;
                }
            }

            if (localeFileContent == null)
            {
                Logger.Warn($"Angular locale file for locale '{id}' is not available. Will default to 'en-us'");

                resourceFileName = $"Angular.locale.angular-locale_en-us.js";
                // The fallback always comes from the core assembly, whatever providers are
                // registered.
                resourceName = RamphastosResourceGetter.GetResourceName(RamphastosCoreAssembly.GetName().Name, resourceFileName);
                localeFileContent = RamphastosResourceGetter.GetResourceString(RamphastosCoreAssembly, resourceName);
                result = false;
            }

            return result;
        }

        
    }
}
