/*
 * Shaped like the calculation input, except that components and substrates arrive as complete
 * BasicPigment and InkSubstrate records and no fixed lists are given.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkOpticalDataRefinementInput
{
    public Geometry geometry;
    public CApiSpan<InkCalibrationSample> calibration_samples;
    public CApiSpan<BasicPigment> components;
    public CApiSpan<InkSubstrate> substrates;
    public CApiSpan<ThicknessDefinition> thickness_definitions;
    public double default_thickness;
    public Light light;
    public BoundsProfileKind bounds_profile_kind;
}
