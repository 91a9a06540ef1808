// Stand-in for EvoPdf, written for this project: it does no rendering. Each conversion gives a
// well-formed PDF document of one blank page with the set size and orientation; the page or HTML
// is neither loaded nor drawn.
using System;
using System.Globalization;
using System.Text;
using System.Threading;

namespace EvoPdf
{
    /// <summary>Converts a web page or an HTML string into PDF bytes.</summary>
    public class HtmlToPdfConverter
    {
        /// <summary>Page width in points (1/72 inch), before orientation is applied.</summary>
        public float PageWidth { get; set; }

        /// <summary>Page height in points (1/72 inch), before orientation is applied.</summary>
        public float PageHeight { get; set; }

        public PdfPageOrientation PageOrientation { get; set; }

        /// <summary>Seconds to wait before the page is taken, so its scripts can finish.</summary>
        public int ConversionDelay { get; set; }

        public byte[] ConvertUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) throw new ArgumentException("No URL given.", nameof(url));
            return Convert();
        }

        public byte[] ConvertHtml(string html)
        {
            if (html == null) throw new ArgumentNullException(nameof(html));
            return Convert();
        }

        private byte[] Convert()
        {
            if (ConversionDelay > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(ConversionDelay));
            }

            bool landscape = PageOrientation == PdfPageOrientation.Landscape;
            float width = landscape ? PageHeight : PageWidth;
            float height = landscape ? PageWidth : PageHeight;
            if (width <= 0 || height <= 0) throw new InvalidOperationException("The page size is not set.");

            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                string.Format(CultureInfo.InvariantCulture, "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {0:0.##} {1:0.##}] >>", width, height)
            };

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new int[objects.Length];
            for (int i = 0; i < objects.Length; i++)
            {
                offsets[i] = pdf.Length;
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }

            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Length + 1).Append('\n').Append("0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10", CultureInfo.InvariantCulture)).Append(" 00000 n \n");
            }

            pdf.Append("trailer\n<< /Size ").Append(objects.Length + 1).Append(" /Root 1 0 R >>\nstartxref\n")
               .Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
