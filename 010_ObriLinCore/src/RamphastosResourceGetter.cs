/*
 * Resolves a named resource of an assembly to a stream, with string and byte wrappers. It first
 * asks a chain of override sources in a fixed order: file substitution, live edit, custom styling,
 * then hot reloading. If none answers, it checks two caches, then the assembly's manifest
 * resources, falling back to hyphen-to-underscore name variants. A found manifest resource is
 * translated when a locale is given, passed through the configured file processor and stored in
 * the replaceable ResourceCacheProvider. The hyphen-fix dictionary and the cache provider are
 * static, so all callers and assemblies share them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using ObriLin.Core.CacheProvider;
using ObriLin.Core.Configuration;
using ObriLin.Core.CustomStyling;
using ObriLin.Core.Exceptions;
using ObriLin.Core.Files;
using ObriLin.Core.HotReloading;
using ObriLin.Core.Localization;
using ObriLin.Core.Logging;
using ObriLin.Core.Utils;

namespace ObriLin.Core
{
    public static class RamphastosResourceGetter
    {
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosResourceGetter));

        /// <summary>
        /// Maps a requested name to its embedded variant with hyphens turned into underscores. It
        /// is keyed by name only, not by assembly.
        /// </summary>
        private static ConcurrentDictionary<string, string> FixHyphensFolderNamespaceCache = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// While it holds the default ResourceCacheProviderNone, CacheResource skips caching;
        /// assigning another provider turns caching on for manifest resources.
        /// </summary>
        public static IResourceCacheProvider ResourceCacheProvider = new ResourceCacheProviderNone();

        /// <summary>
        /// Loading and lookup are wrapped separately, so the log names the failing step before
        /// rethrowing. A lookup failure is logged twice, once here and once inside the Assembly
        /// overload.
        /// </summary>
        public static Stream GetResource(string assembly, string file, string locale = null)
        {
            Assembly a;
            try
            {
                a = Assembly.Load(assembly);
            }
            catch (Exception e)
            {
                Logger.Error($"Could not load assembly '{assembly}'.", e);
                throw;
            }

            try
            {
                return GetResource(a, file, locale);
            }
            catch (Exception e)
            {
                Logger.Error($"Could not get resource '{file}' in assembly '{assembly}'.", e);
                throw;
            }
        }

        public static Stream GetResource(Assembly assembly, string file, string locale = null)
        {
            try
            {
                // Bug fix. Bad string building on language detection.
                if (locale == "undefined")
                {
                    Logger.Error("Language locale was 'undefined'. This indicates a potential bug on the JavaScript side of ObriLin.");
                    // Null means no translation below, so the resource is served in its
                    // untranslated form.
                    locale = null;
                }

                string[] embeddedResourceNames = AssemblyResourceNamesCache.GetEmbeddedResourceNames(assembly);

                string originalFileName = file;

                Func<Stream> resourceRetriever = null;

                // File substitution
                if (RamphastosConfig.EnableFileSubstitution && File.Exists(file) && embeddedResourceNames.Contains(file))
                    resourceRetriever = () => new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                // Live edit
                if (resourceRetriever == null && LiveEditTool.LiveEditEnabled)
                    resourceRetriever = LiveEditTool.GetStreamRetriever(assembly, file);

                // Custom styling
                if (resourceRetriever == null && CustomStylingTool.CustomPackageEnabled)
                    resourceRetriever = CustomStylingTool.Read(file);

                // Hot reloading
                if (resourceRetriever == null && ResourceHotReloadingTool.HotReloadingEnabled)
                    resourceRetriever = ResourceHotReloadingTool.GetStreamRetriever(file);

                // A stream from an override source skips both caches, translation and
                // CacheResource; only file processors run on it.
                if (resourceRetriever != null)
                    return ExecuteFileProcessors(ref file, resourceRetriever());

                // The translator's cache wins over this class's own cache. Cached streams are
                // returned as is, without file processing, because CacheResource stores content
                // that has already been processed.
                if (RamphastosResourceTranslator.ResourceCacheProvider.Has(file, locale))
                    return RamphastosResourceTranslator.ResourceCacheProvider.Get(file, locale);
                if (ResourceCacheProvider.Has(file, locale))
                    return ResourceCacheProvider.Get(file, locale);

                // If the exact name is missing, hyphen variants are tried. For example,
                // "my-lib.css" can resolve to an embedded "my_lib.css".
                if (!embeddedResourceNames.Contains(file))
                {
                    // Check if file name is invalidated by hyphens replaced with underscores.
                    if (TryFixHyphensReplacementIssue(embeddedResourceNames, file, out var fixedFileName))
                        resourceRetriever = () => assembly.GetManifestResourceStream(fixedFileName);
                }
                else
                    resourceRetriever = () => assembly.GetManifestResourceStream(file);

                if (resourceRetriever != null)
                {
                    Stream resource;
                    // A null or empty locale bypasses TranslationMode entirely.
                    if (!string.IsNullOrEmpty(locale))
                        switch (RamphastosConfig.TranslationMode)
                        {
                            case TranslationMode.None:
                                resource = resourceRetriever();
                                break;

                            case TranslationMode.RamLocalize:
                                // The alternate provider's resource names are fetched only when
                                // such a provider exists; otherwise null is passed for both.
                                var translationProvider = RamphastosConfig.RamLocalizeOptions.GetAlternateTranslationProviderIfAvailable(assembly);
                                string[] alternateTranslationProviderEmbeddedNames = translationProvider != null ? AssemblyResourceNamesCache.GetEmbeddedResourceNames(translationProvider) : null;
                                resource = TranslatedResourceGetter.GetTranslatedResource(assembly, file, originalFileName, locale, resourceRetriever, embeddedResourceNames, translationProvider, alternateTranslationProviderEmbeddedNames);
                                break;

                            case TranslationMode.SatelliteAssembly:
                                resource = SatelliteAssemblyReader.ReadTranslatedResource(assembly, file, originalFileName, locale, resourceRetriever);
                                break;

                            // An unrecognised mode behaves like None.
                            default:
                                resource = resourceRetriever();
                                break;
                        }
                    else
                        resource = resourceRetriever();
                    // file is passed by ref, so the name used as the cache key is whatever
                    // ExecuteFileProcessors leaves in it.
                    resource = ExecuteFileProcessors(ref file, resource);
                    CacheResource(file, locale, resource);
                    return resource;
                }

                // The closest embedded name is offered only when a similar one is found; otherwise
                // a plain not-found message is thrown.
                if (LevenshteinDistance.TryFindSimilarName(embeddedResourceNames, file, out string foundSimilarName))
                    throw new ResourceNotFoundException($"Embedded file could not be read in assembly {assembly}: '{file}'. Did you mean: '{foundSimilarName}'?");
                throw new ResourceNotFoundException("Embedded file could not be read: '" + file + "'");
            }
            catch (Exception e)
            {
                Logger.Error("Exception while trying to load embedded resource.", e);
                throw;
            }
        }

        /// <summary>
        /// An explicit per-file processor takes precedence over an extension processor, and at most
        /// one processor runs.
        /// </summary>
        private static Stream ExecuteFileProcessors(ref string file, Stream resource)
        {
            // File processors can be turned off.
            if (!RamphastosConfig.FileProcessingConfiguration.Enabled)
                return resource;

            var fileProcessor = RamphastosConfig.FileProcessingConfiguration.GetExplicitProcessor(file);
            if (fileProcessor != null)
                return fileProcessor.ProcessFile(resource);

            var extension = FileExtensionFinder.GetFileExtension(ref file);
            fileProcessor = RamphastosConfig.FileProcessingConfiguration.GetExtensionProcessor(extension);
            if (fileProcessor != null)
                return fileProcessor.ProcessFile(resource);

            return resource;
        }

        /// <summary>
        /// After Cache, the stream is rewound so the caller reads it from the start. A non-seekable
        /// stream would throw here once a real provider is set.
        /// </summary>
        private static void CacheResource(string file, string locale, Stream resource)
        {
            if (ResourceCacheProvider is ResourceCacheProviderNone)
                return;

            ResourceCacheProvider.Cache(file, locale, resource);
            resource.Seek(0, SeekOrigin.Begin);
            resource.Position = 0; // Just to be safe it is reset.
        }

        /// <summary>
        /// Checks only for an exact embedded name: no override sources, caches or hyphen fallback.
        /// </summary>
        public static bool HasResource(Assembly assembly, string resource)
        {
            var embeddedResourceNames = AssemblyResourceNamesCache.GetEmbeddedResourceNames(assembly);
            return embeddedResourceNames.Contains(resource);
        }

        /// <summary>
        /// The name is built by GetResourceName from the namespace and the slash-separated path.
        /// </summary>
        public static Stream GetResource(RamphastosResource file, string locale = null)
        {
            return GetResource(file.Assembly, GetResourceName(file.ResourceNamespace, file.File), locale);
        }

        public static string GetResourceString(Assembly assembly, string file, string locale = null)
        {
            Stream resource = GetResource(assembly, file, locale);
            string resourceString;
            // Disposing the reader also closes the resource stream.
            using (var reader = new StreamReader(resource))
                resourceString = reader.ReadToEnd();
            resource.Dispose();
            return resourceString;
        }

        public static string GetResourceString(string assembly, string file, string locale = null)
        {
            return GetResourceString(Assembly.Load(assembly), file, locale);
        }

        public static string GetResourceString(RamphastosResource file, string locale = null)
        {
            Stream resource = GetResource(file, locale);
            // This overload does not dispose the reader; the stream is disposed explicitly
            // instead.
            string resourceString = new StreamReader(resource).ReadToEnd();
            resource.Dispose();
            return resourceString;
        }

        public static byte[] GetResourceBytes(Assembly assembly, string file, string locale = null)
        {
            Stream resource = GetResource(assembly, file, locale);
            byte[] resourceString = ReadFully(resource);
            resource.Dispose();
            return resourceString;
        }

        public static byte[] GetResourceBytes(string assembly, string file, string locale = null)
        {
            return GetResourceBytes(Assembly.Load(assembly), file, locale);
        }

        public static byte[] GetResourceBytes(RamphastosResource file, string locale = null)
        {
            Stream resource = GetResource(file, locale);
            var resourceString = ReadFully(resource);
            resource.Dispose();
            return resourceString;
        }

        /// <summary>
        /// Copies from the stream's current position to its end.
        /// </summary>
        private static byte[] ReadFully(Stream input)
        {
            using (var ms = new MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Each split point turns one more leading hyphen into an underscore until a variant is
        /// embedded. For example, "a-b-c.css" tries "a_b-c.css", then "a_b_c.css". A name without
        /// hyphens splits into one part, so the loop never runs and the method returns false.
        /// </summary>
        public static bool TryFixHyphensReplacementIssue(string[] embeddedResourceNames, string file, out string fixedFileName)
        {
            // A cached mapping is returned without checking it against the given names.
            if (FixHyphensFolderNamespaceCache.ContainsKey(file))
            {
                fixedFileName = FixHyphensFolderNamespaceCache[file];
                return true;
            }

            string[] hyphenSplit = file.Split('-');
            for (var i = 1; i < hyphenSplit.Length; i++)
            {
                var correctedFileName = BuildHyphensReplacedWithUnderscoreString(hyphenSplit, i);
                if (embeddedResourceNames.Contains(correctedFileName))
                {
                    // The dictionary is bounded by clearing it completely once it holds more than
                    // 300 entries.
                    if (FixHyphensFolderNamespaceCache.Count > 300)
                        FixHyphensFolderNamespaceCache.Clear();

                    FixHyphensFolderNamespaceCache.TryAdd(file, correctedFileName);
                    fixedFileName = correctedFileName;
                    return true;
                }
            }

            fixedFileName = null;
            return false;
        }

        public static bool HasHyphensFixCacheEntry(string file)
        {
            return FixHyphensFolderNamespaceCache.ContainsKey(file);
        }

        /// <summary>
        /// Joins the parts with underscores at the first iteration separators and hyphens after
        /// them. For example, ["a","b","c"] with iteration 1 gives "a_b-c".
        /// </summary>
        private static string BuildHyphensReplacedWithUnderscoreString(string[] hyphenSplit, int iteration)
        {
            var fileName = "";
            for (var j = 0; j < hyphenSplit.Length; j++)
            {
                if (j != 0)
                    if (j <= iteration)
                        fileName += "_";
                    else
                        fileName += "-";
                fileName += hyphenSplit[j];
            }
            return fileName;
        }

        /// <summary>
        /// Example: "App.Views" and "css/site.css" give "App.Views.css.site.css".
        /// </summary>
        public static string GetResourceName(string resourceNamespace, string fileName)
        {
            return resourceNamespace + "." + fileName.Replace('/', '.');
        }

        public static string FixPath(string file)
        {
            // Cut off query string, because otherwise the call
            // Path.GetFullPath(filePath) below will throw an exception.
            if (file.Contains('?'))
                file = file.Substring(0, file.IndexOf('?'));
            // Also cut off fragment.
            if (file.Contains('#'))
                file = file.Substring(0, file.IndexOf('#'));

            // The current-directory prefix is removed only when followed by a backslash, then
            // backslashes become slashes. For example, with current directory C:\app,
            // "css\a.css?v=1" gives "css/a.css".
            return
                Path.GetFullPath(file)
                    .Replace(Environment.CurrentDirectory + '\\', "")
                    .Replace('\\', '/');
        }
    }
}
