/*
 * Predicted spectrum and coordinate for a color, with the Delta between target and prediction.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct ColorFit
{
    public CApiSpan<double> predicted_color_spectrum;
    public LabCh predicted_color_coordinate;
    public Delta target_predicted_color_delta;
}
