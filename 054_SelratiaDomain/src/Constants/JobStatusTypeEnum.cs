namespace Selratia.Domain.Constants;

/// <summary>
/// Status tells which state of production workflow is currently open for job
/// </summary>
public enum JobStatusTypeEnum
{
    /// <summary>
    /// Numbers follow the workflow order from Setup to Archived.
    /// </summary>
    Undefined = 0,
    Setup = 1,
    Proofprint = 2,
    Production = 3,
    Completed = 4,
    Archived = 5,
    NotStarted,
    Open,
    Idle,
}
