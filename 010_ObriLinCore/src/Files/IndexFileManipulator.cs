/*
 * Turns an index HTML template into the served page by plain string replacement of marker comments
 * and fixed paths; no markup is parsed. The steps run in a set order, and later replacements also
 * act on text inserted by earlier ones, such as the header and body footer content.
 */
using System;
using System.Net;
using ObriLin.Core.Logging;

namespace ObriLin.Core.Files
{
    class IndexFileManipulator
    {
        internal static String ManipulateIndexFile(String indexFileContent,
            string headerContent,
            string bodyFooterContent,
            String contentDeliveryUrl,
            String htmlBase = null,
            String metaContent = null,
            IRamphastosIndexFileExtender indexFileExtender = null)
        {
            if (indexFileExtender != null)
            {
                headerContent += Environment.NewLine + indexFileExtender.AdditionalHeaderContent;
            }

            var indexFile = indexFileContent.Replace("<!-- OBRILINHEADER -->", headerContent);
            // Without an extender the script marker is left in the output, since no replacement is
            // made for it.
            if (indexFileExtender != null)
            {
                indexFile = indexFile.Replace("<!-- OBRILINSCRIPT -->", indexFileExtender.RamphastosEntryScriptTag);
            }

            indexFile = indexFile.Replace("<!-- OBRILINBODYFOOTER -->", bodyFooterContent);

            // Runs after header and footer insertion, so a reference to the minified core script
            // inside inserted content is switched to the unminified file as well.
            if (RamphastosConfig.UseUnMinifiedJavaScriptFiles)
            {
                indexFile =
                    indexFile.Replace(
                        "ramphastos/File/ObriLin.Core/ObriLin.Core/WebResources/js/ramphastos-core.min.js",
                        "ramphastos/File/ObriLin.Core/ObriLin.Core/WebResources/js/ramphastos-core.js");
            }


            if (htmlBase != null)
            {
                indexFile = ManipulateIndexBase(indexFile, htmlBase);
            }

            if (metaContent != null)
            {
                indexFile = indexFile.Replace("<!-- OBRILINMETA -->", metaContent);
            }
            else
            {
                // The meta marker is always removed, even when no meta content is supplied.
                indexFile = indexFile.Replace("<!-- OBRILINMETA -->", String.Empty);
            }

            // Prefixing comes last so it also covers links inserted above. The URL is prepended as
            // is, e.g. "cdn/" turns src="ramphastos/File/a.js" into
            // src="cdn/ramphastos/File/a.js", so the URL supplies its own trailing slash.
            if (!String.IsNullOrEmpty(contentDeliveryUrl))
            {
                indexFile = indexFile.Replace("=\"ramphastos/File", "=\"" + contentDeliveryUrl + "ramphastos/File");
                indexFile = indexFile.Replace("ramphastos/ramphastos.js", contentDeliveryUrl + "ramphastos/ramphastos.js");
                indexFile = indexFile.Replace("ramphastos/angular-locale.js", contentDeliveryUrl + "ramphastos/angular-locale.js");
            }

            return indexFile;
        }

        internal static String ManipulateIndexBase(String content, String newBase)
        {
            // Matches only the exact tag <base href="/">; the new base is HTML-encoded and placed
            // after a leading slash, so "app/" gives <base href="/app/"> and any other base tag
            // stays unchanged.
            return content.Replace("<base href=\"/\">", "<base href=\"/" + WebUtility.HtmlEncode(newBase) + "\">");
        }

    }
}
