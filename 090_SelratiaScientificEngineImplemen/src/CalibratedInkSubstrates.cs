/*
 * Substrate variant holding a color calibration, a nuint for_contrast value and a measurement
 * geometry.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct CalibratedInkSubstrates
{
    public InkSubstrateCalibration for_color;
    public nuint for_contrast;
    public Geometry geometry;
}
