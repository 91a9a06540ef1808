/*
 * Result record of one dosage value and a span of paste amounts.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct BatchResult
{
    public double dosage;
    public CApiSpan<double> paste;
}
