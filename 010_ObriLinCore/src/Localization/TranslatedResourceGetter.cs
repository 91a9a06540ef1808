/*
 * Finds translation data embedded in an assembly and returns a resource translated for a locale.
 * Two embedded files are needed: a compiled RESX, and a list file naming the resources to
 * translate, one per line. With PerView set, each resource has its own RESX named after it, looked
 * up first in an alternate translation assembly and then in the resource's own assembly. Otherwise
 * one RESX per assembly is used and, once found, reused from static per-assembly caches.
 * Translated streams are cached per file and locale in
 * RamphastosResourceTranslator.ResourceCacheProvider.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Resources;
using RamphastosLogging = ObriLin.Core.Logging.RamphastosLogging;
using System.Linq;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Localization;

class TranslatedResourceGetter
{
    private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosResourceGetter));
    /// <summary>
    /// Maps each assembly full name to the ResourceManager found for it. A null value means the
    /// assembly is known to have no translations, and later calls then go straight to the
    /// untranslated stream.
    /// </summary>
    private static readonly ConcurrentDictionary<string, ResourceManager> AssemblyTranslationResourceFiles = new ConcurrentDictionary<string, ResourceManager>();
    /// <summary>
    /// Holds the list of resource names to translate, stored beside the ResourceManager for the
    /// same assembly.
    /// </summary>
    private static readonly ConcurrentDictionary<string, string[]> AssemblyTranslationResourceFileLists = new ConcurrentDictionary<string, string[]>();

    /// <summary>
    /// This is appended to an assembly name or namespace to form the RESX base name.
    /// </summary>
    private static string RamLocalizeResxName => "." + RamphastosConfig.RamLocalizeOptions.RamLocalizeResxFileName;

    private const string RamLocalizeFileListFileName = ".RamLocalizeTranslatedFiles.dat";

    internal static Stream GetTranslatedResource(Assembly assembly, string file, string originalFile, string locale, Func<Stream> streamAccessor, string[] embeddedResourceNames, Assembly alternateTranslationProviderAssembly, string[] alternateTranslationProviderAssemblyEmbeddedResourceNames)
    {
        Stream resultStream;
        if (TryGetTranslatedResourceFromCache(assembly, file, originalFile, locale, streamAccessor, out resultStream))
            return resultStream;

        string translationResxName;

        if (RamphastosConfig.RamLocalizeOptions.PerView)
        {
            string translationFileListName;
            if (alternateTranslationProviderAssembly != null)
            {
                // Split(',').First() keeps only the simple name, so "App.Translations,
                // Version=..." gives "App.Translations".
                translationFileListName = alternateTranslationProviderAssembly.FullName.Split(',').First() + RamLocalizeFileListFileName;
                var rootNamespaceHint = RamphastosConfig.NamespaceHints.GetRootNamespaceHint(assembly);
                if (rootNamespaceHint != null)
                {
                    // Maps the view's resource name into the alternate assembly. For example,
                    // "App.Views.home.html" with "App" replaced by "App.Translations" gives
                    // "App.Translations.Views.home.html". Replace changes every occurrence, not
                    // just the first.
                    translationResxName = file.Replace(rootNamespaceHint, alternateTranslationProviderAssembly.GetName().Name);
                }
                else
                {
                    translationResxName = file.Replace(assembly.GetName().Name, alternateTranslationProviderAssembly.GetName().Name);
                }

                if (TryGetTranslatedResourcePerView(alternateTranslationProviderAssembly, file, originalFile, locale, streamAccessor,
                    alternateTranslationProviderAssemblyEmbeddedResourceNames, translationFileListName, translationResxName, out resultStream))
                    return resultStream;
            }

            translationFileListName = assembly.FullName.Split(',').First() + RamLocalizeFileListFileName;
            translationResxName = file;

            if (TryGetTranslatedResourcePerView(assembly, file, originalFile, locale, streamAccessor, embeddedResourceNames, translationFileListName, translationResxName, out resultStream))
                return resultStream;
        }
        else
        {
            // The alternate assembly is only reported here; translation continues with the
            // resource's own assembly.
            if (alternateTranslationProviderAssembly != null)
            {
                Logger.Error("Working with a single translation RESX in a alternate translation provider assembly is not yet implemented! Please usetranslation per view if you want to have the translation in a separate assembly.");
            }

            /* No translation per view */
            translationResxName = assembly.FullName.Split(',').First() + RamLocalizeResxName;
            string translationFileListName = assembly.FullName.Split(',').First() + RamLocalizeFileListFileName;

            if (TryTranslateAndCacheResource(assembly, file, originalFile, locale, translationFileListName,
                translationResxName, embeddedResourceNames, streamAccessor, out resultStream))
                return resultStream;

            // Falls back to the prefix of any embedded list file when the names built from the
            // assembly name are absent.
            var rootNamespaceHint = TryFindRootNamespaceFromEmbeddedResources(embeddedResourceNames);
            if (rootNamespaceHint == null)
            {
                // Records the null marker so later calls return the untranslated stream from the
                // cache check.
                AssemblyTranslationResourceFiles.TryAdd(assembly.FullName, null);
                return streamAccessor.Invoke();
            }

            translationResxName = rootNamespaceHint + RamLocalizeResxName;
            translationFileListName = rootNamespaceHint + RamLocalizeFileListFileName;

            if (TryTranslateAndCacheResource(assembly, file, originalFile, locale, translationFileListName,
                translationResxName, embeddedResourceNames, streamAccessor, out resultStream))
                return resultStream;

            Logger.Warn("The resources for RamLocalize.resx could be found but RamLocalizeTranslatedFiles.dat seems to be missing! There will be no translations for assembly " + assembly.FullName);
            // The same marker is recorded when a list file exists but the RESX under its namespace
            // does not.
            AssemblyTranslationResourceFiles.TryAdd(assembly.FullName, null);
        }

        return streamAccessor.Invoke();
    }

    /// <summary>
    /// Runs the markup through TranslationProviderNone, which returns each lookup text unchanged.
    /// Tags are therefore replaced by their own content, with Angular expressions restored, and the
    /// result is cached like a translation.
    /// </summary>
    internal static Stream CacheAndGetUntranslatedResource(Assembly assembly, Func<Stream> streamAccessor, string file, string originalFile, string locale)
    {
        // Only a final "js" segment, matched case-sensitively, selects JavaScript parsing:
        // "app.min.js" does, "app.JS" does not.
        string filename = originalFile.Split('.').Last();

        Stream result;
        Stream passThrough = streamAccessor.Invoke();
        if (filename == "js")
        {
            result = RamphastosResourceTranslator.Translate(passThrough, new TranslationProviderNone(locale), RamLocalizeParsingOptions.JavaScript);
        }
        else
        {
            result = RamphastosResourceTranslator.Translate(passThrough, new TranslationProviderNone(locale));
        }

        RamphastosResourceTranslator.ResourceCacheProvider.Cache(file, locale, result);
        // Rewinds the stream after Cache, which receives the same stream.
        result.Seek(0, SeekOrigin.Begin);
        result.Position = 0;
        return result;
    }

    internal static bool TryGetTranslatedResourcePerView(Assembly assembly, string file, string originalFile, string locale, Func<Stream> streamAccessor, string[] embeddedResourceNames, string translationFileListName, string translationResxName, out Stream resultStream)
    {
        // When the list file under the assembly name is missing, the first embedded list file
        // found is used instead. The RESX name stays unchanged.
        if (!embeddedResourceNames.Contains(translationFileListName))
        {
            var translationRootNamespace = TryFindRootNamespaceFromEmbeddedResources(embeddedResourceNames);
            if (translationRootNamespace != null)
            {
                translationFileListName = translationRootNamespace + RamLocalizeFileListFileName;
            }
        }

        if (TryTranslateAndCacheResource(assembly, file, originalFile, locale, translationFileListName, translationResxName, embeddedResourceNames, streamAccessor, out resultStream))
            return true;

        resultStream = streamAccessor.Invoke();
        return false;
    }

    private static bool TryGetTranslatedResourceFromCache(Assembly assembly, string file, string originalFile, string locale, Func<Stream> streamAccessor, out Stream resultStream)
    {
        ResourceManager rm;
        if (AssemblyTranslationResourceFiles.TryGetValue(assembly.FullName, out rm))
        {
            // Null marks an assembly without translations; the untranslated stream is returned and
            // counted as success.
            if (rm == null)
            {
                resultStream = streamAccessor.Invoke();
                return true;
            }

            // Only single-RESX mode reuses the cached ResourceManager. In per-view mode each call
            // searches again, because the RESX depends on the file.
            if (!RamphastosConfig.RamLocalizeOptions.PerView)
            {
                try
                {
                    // The indexer throws when the list dictionary lacks the assembly, and that
                    // exception is rethrown below as the inner exception.
                    resultStream = TranslateResource(streamAccessor, rm, file,
                        originalFile,
                        AssemblyTranslationResourceFileLists[assembly.FullName], locale);
                    return true;
                }
                catch (KeyNotFoundException ex)
                {
                    throw new Exception("Maybe there dictionaries AssemblyTranslationResourceFilesand RamLocalizeFileListFileName are not in sync", ex);
                }

            }
        }

        resultStream = null;
        return false;
    }

    private static bool TryTranslateAndCacheResource(Assembly assembly, string file, string originalFile, string locale, string translationFileListName, string translationResxName, string[] embeddedResourceNames,
        Func<Stream> streamAccessor, out Stream resultStream)
    {
        // Needs both the compiled RESX and the list file; the list has one resource name per line,
        // split on any common line ending.
        if (embeddedResourceNames.Contains(translationResxName + ".resources")
            && embeddedResourceNames.Contains(translationFileListName))
        {
            string[] listTranslatedFiles = RamphastosResourceGetter.GetResourceString(assembly, translationFileListName, null).Split(
                new[] { "\r\n", "\n", "\r" },
                StringSplitOptions.None);
            ResourceManager rm = new ResourceManager(translationResxName, assembly);
            // TryAdd keeps the first entry per assembly, so later discoveries for the same
            // assembly do not replace it.
            CacheAssemblyTranslationInfo(assembly, rm, listTranslatedFiles);

            resultStream = TranslateResource(streamAccessor, rm, file, 
                originalFile,
                listTranslatedFiles, locale);
            return true;
        }

        resultStream = null;
        return false;
    }

    private static void CacheAssemblyTranslationInfo(Assembly assembly, ResourceManager rm, string[] listTranslatedFiles)
    {
        AssemblyTranslationResourceFiles.TryAdd(assembly.FullName, rm);
        AssemblyTranslationResourceFileLists.TryAdd(assembly.FullName, listTranslatedFiles);
    }

    private static string TryFindRootNamespaceFromEmbeddedResources(string[] embeddedResourceNames)
    {
        foreach (string embeddedResourceName in embeddedResourceNames)
        {
            // Compares the tail of each name with the list file name; Math.Max guards names
            // shorter than that suffix. For example, "App.RamLocalizeTranslatedFiles.dat" yields
            // "App".
            if (embeddedResourceName.Substring(Math.Max(0, embeddedResourceName.Length - RamLocalizeFileListFileName.Length)) == RamLocalizeFileListFileName)
            {
                return embeddedResourceName.Substring(0, Math.Max(0, embeddedResourceName.Length - RamLocalizeFileListFileName.Length));
            }
        }

        return null;
    }

    private static Stream TranslateResource(Func<Stream> streamGetterAction, ResourceManager rm, string file,string originalFile, string[] listTranslatedFiles, string locale)
    {
        // List entries must be lowercase, since only originalFile is lowercased. Resources not on
        // the list are returned untranslated and are not cached.
        if (!listTranslatedFiles.Contains(originalFile.ToLower()))
        {
            return streamGetterAction.Invoke();
        }

        // The cache is keyed by file and locale and is checked only for listed resources.
        if (RamphastosResourceTranslator.ResourceCacheProvider.Has(file, locale))
        {
            return RamphastosResourceTranslator.ResourceCacheProvider.Get(file, locale);
        }

        string filename = originalFile.Split('.').Last();

        Stream result;
        Stream passThrough = streamGetterAction.Invoke();
        if (filename == "js")
        {
            result = RamphastosResourceTranslator.Translate(passThrough, new ResourceManagerTranslationProvider(rm, locale), RamLocalizeParsingOptions.JavaScript);
        }
        else
        {
            result = RamphastosResourceTranslator.Translate(passThrough, new ResourceManagerTranslationProvider(rm, locale), RamLocalizeParsingOptions.NormalText);
        }
        RamphastosResourceTranslator.ResourceCacheProvider.Cache(file, locale, result);
        result.Seek(0, SeekOrigin.Begin);
        result.Position = 0;
        return result;
    }
}
