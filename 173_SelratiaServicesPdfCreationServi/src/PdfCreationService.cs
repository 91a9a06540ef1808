using EvoPdf;
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace Selratia.Services.PdfCreationService
{
    /// <summary>
    /// Makes the PDF of a colour quality report, from the report's web address or from its whole
    /// DOM, with the page size and orientation of the report template.
    /// </summary>
    public static class PdfCreationService
    {
        /// <summary>
        /// Paper sizes in millimetres, portrait-first, indexed by the template's page size value
        /// (as ReportTemplatePageSize holds them); an unknown value gets A4.
        /// </summary>
        private static readonly (float Width, float Height)[] PageSizesMm =
        {
            (841, 1189), (594, 841), (420, 594), (297, 420), (210, 297), (148, 210), (105, 148), (74, 105), (52, 74), (37, 52), (26, 37),
            (229, 305), (305, 457), (457, 610), (610, 914), (914, 1219),
            (1000, 1414), (707, 1000), (500, 707), (353, 500), (250, 353), (176, 250),
            (612, 936), (140, 216), (432, 279), (216, 356), (216, 279), (279, 432)
        };

        private const int A4 = 4;
        private const float PointsPerMm = 72f / 25.4f;

        /// <param name="url">Web address of the report page.</param>
        /// <param name="colorQualityReportTemplateSerializedString">The report template as serialized by the client.</param>
        /// <param name="delay">Seconds to let the page run before it is taken.</param>
        public static byte[] GetPdfReportFromUrl(string url, string colorQualityReportTemplateSerializedString, int delay)
        {
            return CreateConverter(colorQualityReportTemplateSerializedString, delay).ConvertUrl(url);
        }

        /// <param name="compressedDom">The page's HTML, Deflate-compressed and Base64-encoded by the client.</param>
        /// <param name="colorQualityReportTemplateSerializedString">The report template as serialized by the client.</param>
        /// <param name="delay">Seconds to let the page run before it is taken.</param>
        public static byte[] GetPdfReportFromDom(string compressedDom, string colorQualityReportTemplateSerializedString, int delay)
        {
            return CreateConverter(colorQualityReportTemplateSerializedString, delay).ConvertHtml(Decompress(compressedDom));
        }

        /// <summary>
        /// Reads page size ("PaSi") and orientation ("Or") from the serialized template; values left
        /// out of it are the defaults (0), and no template at all gives A4 portrait.
        /// </summary>
        private static HtmlToPdfConverter CreateConverter(string colorQualityReportTemplateSerializedString, int delay)
        {
            int pageSize = A4;
            var orientation = PdfPageOrientation.Portrait;
            if (!string.IsNullOrEmpty(colorQualityReportTemplateSerializedString))
            {
                JObject template = JObject.Parse(colorQualityReportTemplateSerializedString);
                pageSize = (int?)template["PaSi"] ?? 0;
                orientation = ((int?)template["Or"] ?? 0) == 0 ? PdfPageOrientation.Portrait : PdfPageOrientation.Landscape;
            }

            (float width, float height) = pageSize >= 0 && pageSize < PageSizesMm.Length ? PageSizesMm[pageSize] : PageSizesMm[A4];
            return new HtmlToPdfConverter
            {
                PageWidth = width * PointsPerMm,
                PageHeight = height * PointsPerMm,
                PageOrientation = orientation,
                ConversionDelay = delay
            };
        }

        private static string Decompress(string compressedDom)
        {
            using var input = new MemoryStream(Convert.FromBase64String(compressedDom));
            using var deflate = new DeflateStream(input, CompressionMode.Decompress);
            using var reader = new StreamReader(deflate, Encoding.UTF8);
            return reader.ReadToEnd();
        }
    }
}
