/*
 * One main color plus a span of additional colors.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ColorWithMetamerisms
{
    public Color color;
    public CApiSpan<Color> additional_colors;
}
