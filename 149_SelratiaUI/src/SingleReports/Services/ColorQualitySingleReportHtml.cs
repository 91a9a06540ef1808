/*
 * Cuts a rendered page's HTML down to the color quality report. The report div is moved under the
 * root element, which has all its other children removed. Status bar and loading layer divs are
 * then deleted, and the remaining markup is returned.
 */
using HtmlAgilityPack;

namespace Selratia.Ui.SingleReports.Services
{
    /// <summary>
    /// HTML clean-up shared by the implementations of IPdfColorQualitySingleReportService; it stands
    /// outside the interface because netstandard2.0 allows no static members in interfaces.
    /// </summary>
    public static class ColorQualitySingleReportHtml
    {
        public static string CleanUpHtmlDom(string html)
        {
            void KeepOnlyColorQualityReportNode(HtmlDocument htmlSnippet)
            {
                var colorQualityDiv = htmlSnippet.DocumentNode.SelectSingleNode("//div[@id='color-quality-report']");
                // The page must contain an element with id ramphastos_root, or documentRoot is
                // null and the next call throws.
                var documentRoot = htmlSnippet.GetElementbyId("ramphastos_root");
                documentRoot.RemoveAllChildren();
                documentRoot.AppendChild(colorQualityDiv);
            }

            void RemoveStatusBar(HtmlDocument htmlSnippet)
            {
                RemoveDivWithToken(htmlSnippet, "status-bar");
            }

            void RemoveLoadingLayer(HtmlDocument htmlSnippet)
            {
                RemoveDivWithToken(htmlSnippet, "mosaic-loading-layer-full-screen");
                RemoveDivWithToken(htmlSnippet, "mosaic-loading-layer");
            }

            void RemoveDivWithToken(HtmlDocument htmlSnippet, string name)
            {
                // Padding the normalized class list with spaces matches whole tokens only, so
                // "mosaic-loading-layer" does not match "mosaic-loading-layer-full-screen".
                var divLines = htmlSnippet.DocumentNode.SelectNodes($"//div[contains(concat(' ', normalize-space(@class), ' '), ' {name} ')]");

                // SelectNodes returns null when nothing matches, hence the empty fallback.
                foreach (var node in divLines ?? Enumerable.Empty<HtmlNode>())
                    node.Remove();
            }

            var doc = new HtmlDocument();
            doc.LoadHtml(html);

            KeepOnlyColorQualityReportNode(doc);
            RemoveStatusBar(doc);
            RemoveLoadingLayer(doc);

            return doc.DocumentNode.OuterHtml;
        }
    }
}
