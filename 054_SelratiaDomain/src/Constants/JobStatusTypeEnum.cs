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
    // used by the factories of 198_SelratiaBiz
    NotStarted,
    // used by 132_SelratiaServices
    Open,
    // used by 149_SelratiaUI
    Idle,
}
