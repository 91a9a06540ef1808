/*
 * Serves client requests by file name: the index page, placeholder scripts, an Angular locale
 * script and embedded resources under "ramphastos/". HandleRequest strips the cache-busting
 * parameter, rewrites the environment script name, then picks a branch; a false result lets
 * another server answer. The GetBytes overloads turn streams, serialized objects, resource lists
 * and strings into response bytes. The index page is built from a module's header and footer tags.
 */
using System.Globalization;
using System.Net.Http.Headers;
using System.Text.RegularExpressions;

using ObriLin.Core.MediaType;
using ObriLin.Core.Serialization;
using ObriLin.Core.Angular;
using ObriLin.Core.Files;
using ObriLin.Core.Logging;
using System.Text;
using ObriLin.Core.HotReloading;

namespace ObriLin.Core
{
    public class RamphastosRequestHandler
    {
        public const string RamphastosSignalRPath = "signalr";

        /// <summary>
        /// Matches the literal "?_=" and the value after it up to the next '&amp;', so both are
        /// removed from the name.
        /// </summary>
        private static readonly Regex CachingParameterRegex = new Regex(@"\?_=([^&]*)");
        private static readonly Regex LocaleGetParameterRegex = new Regex(@"locale=([^&]*)");
        private static readonly IRamphastosLogger Logger = RamphastosLogging.GetLogger(typeof(RamphastosRequestHandler));

        /// <summary>
        /// Reads from the current position as many bytes as the stream reports as Length, so the
        /// stream must support Length and be positioned at zero. ReadExactly throws if fewer bytes
        /// arrive. A null stream yields null.
        /// </summary>
        public static byte[] GetBytes(Stream stream)
        {
            if (stream != null)
            {
                byte[] ret = new byte[stream.Length];
                stream.ReadExactly(ret, 0, ret.Length);
                return ret;
            }
            else
            {
                return null;
            }
        }

        public static byte[] GetBytes(object instance)
        {
            string serializedObject = RamphastosSerializer.SerializeForClient(instance);
            

            using (MemoryStream ms = new MemoryStream())
            {
                using (StreamWriter writer = new StreamWriter(ms))
                {
                    writer.Write(serializedObject);
                    writer.Flush();

                    // Writing leaves the position at the end. Without rewinding, GetBytes(Stream)
                    // would try to read Length bytes from the end and throw.
                    ms.Seek(0, SeekOrigin.Begin);
                    return GetBytes(ms);
                }
            }
        }

        public static byte[] GetBytes(List<RamphastosResource> ramphastosResources)
        {
            int sourceIndex = 0;
            Stream[] resources = new Stream[ramphastosResources.Count];
            long totalLength = 0;
            // The first pass opens every resource and sums the lengths so one buffer can hold them
            // all. The second pass copies them back to back in list order, with sourceIndex
            // marking where each one starts.
            for (int i = 0; i < ramphastosResources.Count; i++)
            {
                resources[i] = RamphastosResourceGetter.GetResource(ramphastosResources[i], null);
                totalLength += resources[i].Length;
            }

            byte[] ret = new byte[totalLength];
            for (int i = 0; i < ramphastosResources.Count; i++)
            {
                int length = (int)resources[i].Length;
                resources[i].ReadExactly(ret, sourceIndex, length);
                totalLength += resources[i].Length;
                sourceIndex += length;
            }

            return ret;
        }

        public static byte[] GetBytes(string str)
        {
            // Copies the raw UTF-16 code units, two bytes per character, rather than a UTF-8
            // encoding; "ab" gives four bytes.
            byte[] bytes = new byte[str.Length * sizeof(char)];
            Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);

            return bytes;
        }



        /// <param name="filename"></param>
        /// <param name="responseData"></param>
        /// <param name="mediaType"></param>
        /// <param name="customResourceHandler"></param>
        /// <param name="windowModel"></param>
        /// <returns>True if request was handled, false if another server should handle request.</returns>
        public static bool HandleRequest(string filename, out byte[] responseData, out string mediaType, IRamphastosIndexFileExtender customResourceHandler, RamphastosWindowModel windowModel)
        {
            responseData = null;

            // For example "app.js?_=12345" becomes "app.js". Otherwise a cache-busting suffix
            // would stop the exact name comparisons below from matching.
            filename = CachingParameterRegex.Replace(filename, "");

            if (Regex.IsMatch(filename, @"^.*(ramphastos\-environment\.js)$"))
                filename = filename[..^2] + "local.js";

            if (filename == "" || filename == "index.html")
            {
                CreateIndexResponse(out responseData, out mediaType, windowModel, customResourceHandler);
                return true;
            }
            else if (filename == "signalr/hubs" || filename == "RamphastosApplicationDefinition.js")
            {
                // These names are answered with a single space, so the request succeeds with an
                // effectively empty script.
                responseData = Encoding.UTF8.GetBytes(" ");
                mediaType = "application/javascript";
                return true;
            }
            else if (filename == "ramphastos/angular-locale.js")
            {
                // The locale script follows the culture of the window model's application model,
                // not any locale parameter in the name.
                CreateAngularLocaleResponse(out responseData, out mediaType, windowModel.ApplicationModel.Culture);
                return true;
            }
            else if (filename.Length > 10 && filename[..11] == "ramphastos/")
            {
                // Everything after the 11-character "ramphastos/" prefix is the resource path. The
                // locale is read from the full name, so "locale=de" yields "de".
                string path = RamphastosResourceGetter.FixPath(filename[11..]);

                var match = LocaleGetParameterRegex.Match(filename);
                string locale = null;
                if (match.Success)
                {
                    locale = match.Value.Split('=')[1];
                }
                
                // Segment 0 of the path is skipped, segment 1 names the assembly, and the
                // remaining segments joined with dots form the resource name. A path
                // "x/MyAsm/css/Frame.css" gives assembly "MyAsm", name "css.Frame.css" and the
                // media type for "css".
                string[] split = path.Split('/');
                string assembly = split[1];
                SetMediaType(split.Last().Split('.').Last(), out mediaType);

                StringBuilder sb = new StringBuilder();
                for (int i = 2; i < split.Length; i++)
                {
                    if (i != 2)
                        sb.Append(".");

                    sb.Append(split[i]);
                }

                string @namespace = sb.ToString();

                // Failures in the hot-reloading bookkeeping are logged and swallowed so that the
                // resource is still served.
                try
                {
                    ResourceHotReloadingTool.CollectFileMapping(@namespace, filename);
                }
                catch (Exception e)
                {
                    Logger.Error("Exception while informing HotReloading module.", e);
                }

                if (locale == null)
                {
                    responseData = RamphastosRequestHandler.GetBytes(RamphastosResourceGetter.GetResource(assembly, @namespace, null));
                }
                else
                {
                    responseData = RamphastosRequestHandler.GetBytes(RamphastosResourceGetter.GetResource(assembly, @namespace, locale));
                }

                // A null response comes only from a null resource stream, which is reported as a
                // malformed URL.
                if (responseData == null)
                    throw new Exception("Malformed Url for embedded resource.");

                return true;
            }
            else
            {
                mediaType = null;
                return false;
            }
        }


        public static void CreateIndexResponse(out byte[] responseData, out string mediaType, RamphastosWindowModel windowModel, IRamphastosIndexFileExtender indexFileExtender)
        {
            string indexFile = GetIndexContent(windowModel.GetApplicationModule(), indexFileExtender);

            responseData = System.Text.Encoding.UTF8.GetBytes(indexFile);

            mediaType = "text/html";
        }

        public static string GetIndexContent(RamphastosModule applicationDefinition, IRamphastosIndexFileExtender indexFileExtender)
        {
            // Passes an empty content delivery URL to both tag builders and to the index
            // manipulation.
            return GetIndexContentWithHeaderContent(
                applicationDefinition.CreateHeaderContent(string.Empty),
                applicationDefinition.CreateBodyFooterContent(string.Empty),
                string.Empty, indexFileExtender: indexFileExtender);
        }

        public static string GetIndexContentWithHeaderContent(string headerContent, string bodyFooterContent, string contentDeliverUrl, string baseRoute = null, string metaContent = null, IRamphastosIndexFileExtender indexFileExtender = null)
        {
            // The static module index is built first; the manipulator then inserts the header,
            // footer and meta content into it.
            string index = NgModuleHelper.CreateIndexFileWithStaticModules(contentDeliverUrl);

            return IndexFileManipulator.ManipulateIndexFile(index, headerContent, bodyFooterContent, contentDeliverUrl, baseRoute, metaContent, indexFileExtender);
        }

        public static void SetMediaType(string fileExtension, out string mediaType)
        {
            mediaType = MimeTypeMap.GetMimeType(fileExtension);
        }

        public static void CreateAngularLocaleResponse(out byte[] responseData, out string mediaType, CultureInfo culture)
        {
            mediaType = MimeTypeMap.GetMimeType("js");

            AngularLocale.CreateAngularLocaleFile(culture, out string file);
            responseData = System.Text.Encoding.UTF8.GetBytes(file);
        }

        public static void StripGetParameters(ref string file)
        {
            if (file.Contains('?'))
            {
                // Cuts at the first '?', so "a.js?v=2&x=1" becomes "a.js"; names without '?' stay
                // unchanged.
                file = file[..file.IndexOf('?')]; ;
            }
        }
    }
}
