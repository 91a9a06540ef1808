// Stand-in for EvoPdf, written for this project (no rendering): the orientation of a PDF page.
namespace EvoPdf
{
    /// <summary>Portrait keeps the page's width and height; Landscape swaps them.</summary>
    public enum PdfPageOrientation
    {
        Portrait,
        Landscape
    }
}
