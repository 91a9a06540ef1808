namespace Selratia.ScientificEngine.WebAPI.Contracts;
/// <summary>
/// Represents the optical data scoped calculation status.
/// </summary>
public enum OpticalDataCalculationStatusDto
{
    /// <summary>
    /// Indicates that optical data calculation has not started.
    /// </summary>
    NotStarted = 0,
    /// <summary>
    /// Indicates that optical data calculation is running.
    /// </summary>
    CalculationRunning = 1,
    /// <summary>
    /// Indicates that optical data calculation completed successfully.
    /// </summary>
    Calculated = 2,
    /// <summary>
    /// Indicates that optical data calculation failed.
    /// </summary>
    Failed = 3
}
