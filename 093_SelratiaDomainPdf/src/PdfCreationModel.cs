/*
 * Groups a URL, two string payloads and an integer delay as settable properties, without
 * validation.
 */
namespace Selratia.Domain.Pdf
{
    public class PdfCreationModel
    {
        public string Url { get; set; }
        public string CompressedDom { get; set; }
        public string ColorQualityReportTemplateSerializedString { get; set; }
        public int Delay { get; set; }
    }
}
