/*
 * Two spectra and the light under which they are to be compared.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CalcDeltaEInput
{
    public Light light;
    public CApiSpan<double> spectrum_a;
    public CApiSpan<double> spectrum_b;
}
