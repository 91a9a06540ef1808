namespace Selratia.Domain.Constants;

public enum OPTICAL_DATA_MODE
{
    /// <summary>
    /// The default value is CALCULATE.
    /// </summary>
    CALCULATE,
	REFINE,
	New_SE,
	TEST_RUN,
    // used by 044_SelratiaComputationMatching
    AtSolidsConcentration, CheckCalibrationSamples,
    ONE_STEP, TWO_STEP_VENDLA, THREE_STEP_VENDLA, // used by 197_Selratia
}
