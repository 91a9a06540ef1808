namespace Selratia.Domain.Constants;

public enum MeasurementClassification
{
    /// <summary>
    /// Undefined 0 is the default value.
    /// </summary>
    Undefined = 0,
    Substrate = 1,
    Target = 2,
    Predicted = 3,
    Physical = 4,
    // used by the factories of 198_SelratiaBiz
    Standard,
    Trial,
    // used by 132_SelratiaServices
    CMYK_PRINT, GroundTruthStandard, Reference, Reproduction, TARGET_STANDARD, TARGET_STANDARD_METAMERIC,
    Compare, // used by 025_SelratiaProduceProductionAssessm
    Measurement, // used by 025_SelratiaProduceProductionAssessm
    TargetPhysical, // used by 025_SelratiaProduceProductionAssessm
    SHADE_INFORMATION, // used by 188_SelratiaPersistence
    // used by 149_SelratiaUI
    Sample, NoSample, Patch,
    AcceptanceSample, // used by 053_SelratiaProduceProductionAssessm
}
