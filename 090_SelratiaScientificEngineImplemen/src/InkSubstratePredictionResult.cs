/*
 * Holds the single predicted spectrum for a substrate.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkSubstratePredictionResult
{
    public CApiSpan<double> predicted_spectrum;
}
