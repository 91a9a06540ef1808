/*
 * Checks that PdfCreationService turns a deflate-compressed, base64-encoded HTML DOM into a PDF
 * laid out by the serialized template's page settings. The result is checked as raw bytes: it must
 * have the PDF header and a MediaBox of the expected size.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Selratia.Services.PdfCreationService;
using Xunit;

namespace Enterprise.Tests
{
    public class PdfAndSerialTests
    {
        [Fact]
        public void PdfFromACompressedDomTakesTheTemplatesPageSizeAndOrientation()
        {
            var compressed = new MemoryStream();
            // The DeflateStream must be disposed before compressed.ToArray, because disposing
            // writes the final block.
            using (var deflate = new DeflateStream(compressed, CompressionMode.Compress))
            {
                byte[] html = Encoding.UTF8.GetBytes("<html><body>Report</body></html>");
                deflate.Write(html, 0, html.Length);
            }

            // A4 (page size 4) in landscape (orientation 1), as the client serializes the template.
            byte[] pdf = PdfCreationService.GetPdfReportFromDom(Convert.ToBase64String(compressed.ToArray()), "{\"$id\":\"1\",\"PaSi\":4,\"Or\":1}", 0);

            string text = Encoding.ASCII.GetString(pdf);
            Assert.StartsWith("%PDF-", text);
            // A4 measures 210 by 297 mm. At 72 points to the inch, 297 / 25.4 * 72 = 841.89 and
            // 210 / 25.4 * 72 = 595.28. Width before height means landscape.
            Assert.Contains("/MediaBox [0 0 841.89 595.28]", text);
        }
    }
}
