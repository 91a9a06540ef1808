/*
 * A substrate calibration and the geometry to predict its spectrum for.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkSubstratePredictionInput
{
    public InkSubstrateCalibration substrate;
    public Geometry geometry;
}
