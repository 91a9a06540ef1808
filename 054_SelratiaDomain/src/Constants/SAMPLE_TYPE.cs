/*
 * Sample types; 0 to 15 are explicit codes, with Unspecified 0 as the default, and later members
 * are numbered implicitly up to 90.
 */
namespace Selratia.Domain.Constants;

public enum SAMPLE_TYPE
{
    Unspecified = 0,
    Backing = 1,
    CatalogShade = 2,
    Standard = 3,
    Target = 4,
    Predicted = 5,
    Real = 6,
    Calibration = 7,
    Calibration_Backing = 8,
    Produced = 9,
    Temporary = 10,
    JobLimitHolder = 11,
    StandardTemplate = 12,
    Whitebase = 13,
    InkMatchPredicted = 14,
    InkMatchPhysical = 15,
    /// <summary>
    /// Implicit numbering resumes here at 16, so inserting any member below shifts every later
    /// value, for example SampleMeasCollectionSingle from 90.
    /// </summary>
    ExposedPrediction,
    BLACKBACK, CALIBRATION_SUBSTRATE, COLORIMETRY, Calculated, INK_BATCH, INK_BATCH_SUBSTRATE_AND_LEFTOVER, Master, SAMPLE, SUBSTRATE,
    STD_CALIBRATE, STD_TARGET, STD_CORRECT_ON, STD_CORRECT_OFF, STD_VERIFY,
    COLOR, COMPLEXCOLOR, GLOSS, HAZE, DOI, COLORRANGE, IMAGE, FILE, GLONEAR, GLODISTINCT, PATTERN, SLS, DOIMEASURED, STANDARDPATTERN,
    RECIPE, NORMAL, DEPENDENT_STANDARD, DEPENDENT_STANDARD_FULLTONE, DEPENDENT_STANDARD_BREAKDOWN, DEPENDENT_SAMPLE_BREAKDOWN, Batch, BatchPredicted, RECALL_INPUT, Gas, Lights,
    LIQUID, TweAKSolidSample, Cal_Raw, Cal_Predicted, Cal_Weighted, Stylemaster, Digicol, Ral, NCol_Standard,
    DigicolEffect, StylemasterEffect,
    ThicknessDefinition,
    FULLSHADE_SMPL,
    /// <summary>
    /// UNKNOWN here is 75, not the Unspecified 0, and Measurement is 77.
    /// </summary>
    FILTER, BackingMeasured, TRIAL, COLORANT, PredictedTarget, METAMERIC_SET, UNKNOWN, COMMERCIAL_STANDARD, Measurement,
    /// <summary>
    /// PHYSICAL_SAMPLE (79) and PhysicalSample (81) are separate values despite the similar names.
    /// </summary>
    COLORED, PHYSICAL_SAMPLE, PREDICTED_BY_FORMULATION, PhysicalSample, REAL_SAMPLE_MEASURE_COLOR, SOLIDSPECTRUM, Simulation, UserDefined,
    TINT, CALBAR, B02_STANDARD_WITH_WHITEBASE, B03_ONLY_STANDARD, // used by StandardDefForm, StandardColorDefControl
    SampleMeasCollectionSingle, // ResultGrid: a sample edited only through its measurement collection
}
