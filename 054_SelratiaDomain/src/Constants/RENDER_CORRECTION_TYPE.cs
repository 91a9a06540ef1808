namespace Selratia.Domain.Constants;

public enum RENDER_CORRECTION_TYPE : short
{
    /// <summary>
    /// Uses a short backing type; value 3 is never used.
    /// </summary>
    NONE = 0,
    FLAT_RENDER = 1,
    RENDER_FLAT = 2,
    GLOSSY_MATTE = 4,
    MATTE_GLOSSY = 5,
    COMPUTATIONAL, PHYSICAL, CALIBRATED_SKA_SCIENCE_ENGINE_NOT_CENTERED, CALIBRATED_SKA_SCIENCE_ENGINE_CENTERED_TO_TARGET, // values the Cq exchange mappers convert
    Tongue,
    TongueWithSubstrate,
    Stripe,
    StripeWithSubstrate,
    // used by 044_SelratiaComputationMatching
    CORRECTED_RENDERED, CORRECTED_RENDERED_CONTRACT_ENHANCEMENT_28032006,
    BESTFIT, FILTERED, ALL, INSTRUMENT_OFFSET, LOAD_INSTRUMENT_FROM_SAMPLE_COMPRESSED_SVAL_1_1, LOAD_INSTRUMENT_FROM_SAMPLE_SVAL_2_1, LOADED_INSTRUMENT, Instrument, Concentrate, // used by 197_Selratia
    CALC, MEASURED, MEASUREMENT, MIXED, MIXED_2, Normal, PRESENT_REFLECTOMETER_CORRECTION, SAMPLE, SAMPLE_ALL, SIMPLE, SIMPLE_2, TARGET, TARGET_ALL, ThicknessByOffset, ThicknessBySubstrate, // used by 159_Selratia
}
