/*
 * One color plus a span of further lights.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ColorWithColorInconsistency
{
    public Color color;
    public CApiSpan<Light> additional_lights;
}
