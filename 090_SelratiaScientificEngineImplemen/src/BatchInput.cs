/*
 * Input record combining a sample formulation, a concentration span, a pigment count and the pig
 * span.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct BatchInput
{
    public SampleFormulation formulation;
    public CApiSpan<double> concentration;
    public int number_of_pigments;
    public CApiSpan<int> pig;
}
