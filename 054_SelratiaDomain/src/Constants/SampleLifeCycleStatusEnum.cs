namespace Selratia.Domain.Constants;

/// <summary>
/// Describes the life cycle status of a sample.
/// </summary>
public enum SampleLifeCycleStatusEnum
{
    /// <summary>
    /// Undefined 0 is the default; the others count up from 1.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// In development.
    /// </summary>
    Development,

    /// <summary>
    /// Approved for use in productions.
    /// </summary>
    Approved,

    /// <summary>
    /// Out of date and no longer in use.
    /// </summary>
    Expired,

    /// <summary>
    /// Charged to long term storage.
    /// </summary>
    Archived,

    /// <summary>
    /// A sample or recipe that has been recalled to production and for which some part of the colorant formulation have been removed for reasons of security.
    /// </summary>
    Historized,
    Default, Reference, Actual, Defect, Inline, // values the Cq exchange mappers convert

    Inactive,
    Locked,
    Invalid,
    REJECTED,
    IN_CREATION, IN_PROGRESS, CREATED, MODIFIED, DELETED,
}
