/*
 * Indices of the binder, white and black entries, plus the prediction model to use.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct OpticalDataCalculationConfig
{
    public int binder_index;
    public int white_index;
    public int black_index;
    public PredictionModel model;
}
