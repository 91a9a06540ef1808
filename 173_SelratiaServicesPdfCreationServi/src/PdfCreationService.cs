using EvoPdf;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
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
            var pageSize = ReportTemplatePageSizeEnumeration.A4;
            var orientation = PdfPageOrientation.Portrait;
            if (!string.IsNullOrEmpty(colorQualityReportTemplateSerializedString))
            {
                JObject template = JObject.Parse(colorQualityReportTemplateSerializedString);
                pageSize = (ReportTemplatePageSizeEnumeration)((int?)template["PaSi"] ?? 0);
                orientation = ((int?)template["Or"] ?? 0) == 0 ? PdfPageOrientation.Portrait : PdfPageOrientation.Landscape;
            }

            // Sizes are taken as millimetres; an unknown value gets A4.
            var size = ReportTemplatePageSize.GetReportTemplatePageSizeByEnum(pageSize);
            return new HtmlToPdfConverter
            {
                PageWidth = (float)size.X * PointsPerMm,
                PageHeight = (float)size.Y * PointsPerMm,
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
