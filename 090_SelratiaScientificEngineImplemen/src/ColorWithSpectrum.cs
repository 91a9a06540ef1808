/*
 * A color given as a raw spectrum rather than coordinates, together with its light.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ColorWithSpectrum
{
    public CApiSpan<double> spectrum;
    public Light light;
}
