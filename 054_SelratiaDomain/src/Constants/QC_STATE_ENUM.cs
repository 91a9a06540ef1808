namespace Selratia.Domain.Constants;

/// <summary>
/// QC_STATE_ENUM describes in which state the correction job is used. There are general differences.
/// NEW Correction in preparation mode. Allow always resetting the job. Compute data is shown underneath the Target, physical graph . In this state result colors from time to time bouncing.
/// Proofprint UnDevelop the correction. Nonessential way to get the colors. Develop Correction mode is not allowed. If revert is necessary, only the last URL Dispense recipe user has a possibility to revert. The URL Dispense recipe has set to the history automatically.
/// Proofprint2 – just another proofprint iteration.
/// Proofprint3 – just another proofprint iteration.
/// OK_Print – final print before production  allows user to see the final look of the job. Manual measure is not allowed. Manual Dispense is not allowed.
/// Production – in production. The correction job can be opened with different Templates and Color management settings without any restriction in order to be able to accept colors in the result Color Management Template and check how the target would look in the other color spaces and with other parameters.
/// Production_Rejected – To describe that measurements are unacceptable dispense recipe is dispensed. Can only be considered in some data. For example, can be not taken into account for the recipe bank while the user is looking only for dispensed recipes.
/// Production_Paused – To describe the fact that the dispensed job is temporarily interrupted. Can only be considered in some data.
/// Done – to describe that this job is finished but the measurements still needs to remain in the database.
/// Closed – Archived.
/// Deleted – Deleted.
/// Deleted is the finite state, when we do not see the job anymore.
/// </summary>
public enum QC_STATE_ENUM
{
    /// <summary>
    /// Values are stored as numbers, so keep the explicit assignments; DELETED sits at 99 to leave
    /// room for states added after CLOSED.
    /// </summary>
    UNKNOWN = 0,
    TEMPLATE = 1,
    PREPARATION = 2,
    PROOFPRINT = 3,
    PREPRODUCTION = 4,
    OK_PRINT = 5,
    PRODUCTION = 6,
    PRODUCTION_REJECTED = 7,
    PRODUCTION_PAUSED = 8,
    DONE = 9,
    CLOSED = 10,
    DELETED = 99,
}
