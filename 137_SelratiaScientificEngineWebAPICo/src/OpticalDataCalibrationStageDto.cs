namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the phase of the optical data calibration surface.
/// </summary>
public enum OpticalDataCalibrationStageDto
{
    /// <summary>
    /// Indicates that the initial filter selection is being configured, before any calculation has been run.
    /// </summary>
    InitialFilterSelection,
    /// <summary>
    /// Indicates that the initial filter selection was submitted and its calibration is being calculated.
    /// </summary>
    InitialCalculationInProgress,
    /// <summary>
    /// Indicates that the initial calibration has been calculated and, if below target, offers a refinement path.
    /// </summary>
    InitialCalculationResult,
    /// <summary>
    /// Indicates that the user is configuring the refinement filter selection.
    /// </summary>
    RefinementFilterConfiguration,
    /// <summary>
    /// Indicates that the refinement filter selection was submitted and its calibration is being calculated.
    /// </summary>
    RefinementCalculationInProgress,
    /// <summary>
    /// Indicates that the refinement calibration has been calculated and the workflow is concluded.
    /// </summary>
    RefinementResult
}
