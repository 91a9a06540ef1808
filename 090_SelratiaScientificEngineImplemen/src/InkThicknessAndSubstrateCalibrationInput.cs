/*
 * Input for calibrating thicknesses and substrates from ink samples whose components are given as
 * full records. Thickness definitions are referenced only by id, while fixed substrates and fixed
 * thicknesses are passed as complete records.
 */
namespace Selratia.ScientificEngine.Implementations.LibraryImport;

internal struct InkThicknessAndSubstrateCalibrationInput
{
    public Geometry geometry;
    public CApiSpan<InkCalibrationSample> calibration_samples;
    public CApiSpan<BasicPigment> components;
    public CApiSpan<InkSubstrateConfig> substrate_configs;
    public CApiSpan<nuint> thickness_definition_ids;
    public double default_thickness;
    public Light light;
    public CApiSpan<InkSubstrate> fixed_substrates;
    public CApiSpan<ThicknessDefinition> fixed_thicknesses;
    public BoundsProfileKind bounds_profile_kind;
}
