/*
 * Holds the page geometry and the header and footer content for a PDF layout; the constructor
 * fixes margins, page size and orientation, while heights, colors, position and spacing stay
 * settable.
 */
using EvoPdf;
using System.Collections.Generic;
using System.Drawing;

namespace Selratia.Services.PdfCreationService
{
    public class HeaderFooterData
    {
        /// <summary>
        /// The list references are readonly, but callers can still add or remove elements; each
        /// instance starts with its own empty lists.
        /// </summary>
        public readonly List<PageElement> HeaderElements = [];
        public readonly List<PageElement> FooterElements = [];

        public HeaderFooterData(float leftMargin, float rightMargin, float pdfPageSizeWidth, float pdfPageSizeHeight, PdfPageOrientation pdfPageOrientation)
        {
            LeftMargin = leftMargin;
            RightMargin = rightMargin;
            PdfPageSizeWidth = pdfPageSizeWidth;
            PdfPageSizeHeight = pdfPageSizeHeight;
            PdfPageOrientation = pdfPageOrientation;
        }

        public float LeftMargin { get; }
        public float RightMargin { get; }
        public float PdfPageSizeWidth { get; }
        public float PdfPageSizeHeight { get; }
        /// <summary>
        /// Stays 0 until set, as do FooterHeight, Y and both spacings; unset colors are
        /// Color.Empty.
        /// </summary>
        public float HeaderHeight { get; set; }
        public Color HeaderBackColor { get; set; }
        public float FooterHeight { get; set; }
        public Color FooterBackColor { get; set; }
        public PdfPageOrientation PdfPageOrientation { get; }
        public float Y { get; set; }
        public float TopSpacing { get; set; }
        public float BottomSpacing { get; set; }
    }
}
