/*
 * Per-sample fit output keyed by guid: spectral fits over white and black plus measured and fitted
 * contrast values.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CalibrationSampleFit
{
    public nuint guid;
    public int number_of_measurements;
    public SpectralFit remission_over_white;
    public SpectralFit remission_over_black;
    public double contrast;
    public double contrast_fit;
}
