/*
 * Declares two string-to-string transforms on a color preview: an inversion and an overblack
 * removal.
 */
namespace Selratia.Domain.Interfaces.Services;

public interface IColorPreviewService
{
    string Invert(string coloPreview);
    string RemoveOverblackPreview(string colorPreview);
}
