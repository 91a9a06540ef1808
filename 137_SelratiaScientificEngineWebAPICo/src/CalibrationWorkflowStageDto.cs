namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents a phase in the calibration workflow.
/// </summary>
public enum CalibrationWorkflowStageDto
{
    /// <summary>
    /// Indicates that the user is configuring the initial calibration.
    /// </summary>
	InitialSetup = 1,
    /// <summary>
    /// Indicates that the user is viewing the initial calibration result.
    /// </summary>
	InitialResult = 2,
    /// <summary>
    /// Indicates that the user is configuring the refinement calibration.
    /// </summary>
	RefinementSetup = 3,
    /// <summary>
    /// Indicates that the user is viewing the refinement calibration result.
    /// </summary>
	RefinementResult = 4
}
