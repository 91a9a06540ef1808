/*
 * Input for computing ink optical data from calibration samples: geometry, the sample list,
 * component and substrate configs, thickness definitions with a default thickness, the light and a
 * bounds profile. Fixed components and fixed substrates arrive as complete BasicPigment and
 * InkSubstrate records rather than as configs.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkOpticalDataCalculationInput
{
    public Geometry geometry;
    public CApiSpan<InkCalibrationSample> calibration_samples;
    public CApiSpan<PigmentConfig> components;
    public CApiSpan<InkSubstrateConfig> substrate_configs;
    public CApiSpan<ThicknessDefinition> thickness_definitions;
    public double default_thickness;
    public Light light;
    public CApiSpan<BasicPigment> fixed_components;
    public CApiSpan<InkSubstrate> fixed_substrates;
    public BoundsProfileKind bounds_profile_kind;
}
