// Stand-in for EvoPdf, written for this project (no rendering): the base of the things a PDF page
// can carry (in headers and footers). The parts only keep lists of them; the stand-in draws none.
namespace EvoPdf
{
    /// <summary>Something placed on a PDF page.</summary>
    public abstract class PageElement
    {
    }
}
