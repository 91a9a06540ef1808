/*
 * Measurement classifications with explicit codes 0 to 4, Undefined 0 being the default; Standard
 * continues at 5 and AcceptanceSample ends at 20.
 */
namespace Selratia.Domain.Constants;

public enum MeasurementClassification
{
    Undefined = 0,
    Substrate = 1,
    Target = 2,
    Predicted = 3,
    Physical = 4,
    Standard,
    Trial,
    CMYK_PRINT, GroundTruthStandard, Reference, Reproduction, TARGET_STANDARD, TARGET_STANDARD_METAMERIC,
    Compare,
    Measurement,
    TargetPhysical,
    SHADE_INFORMATION,
    Sample, NoSample, Patch,
    AcceptanceSample,
}
