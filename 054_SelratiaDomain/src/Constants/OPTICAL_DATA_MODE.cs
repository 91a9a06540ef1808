/*
 * Optical data modes, implicitly numbered, with CALCULATE as 0 and THREE_STEP_VENDLA as 8.
 */
namespace Selratia.Domain.Constants;

public enum OPTICAL_DATA_MODE
{
    CALCULATE,
	REFINE,
	New_SE,
	TEST_RUN,
    AtSolidsConcentration, CheckCalibrationSamples,
    ONE_STEP, TWO_STEP_VENDLA, THREE_STEP_VENDLA,
}
