/*
 * Predicted contrast spectrum with the Delta describing the predicted contrast.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ContrastFit
{
    public CApiSpan<double> predicted_contrast_spectrum;
    public Delta predicted_contrast;
}
