namespace Selratia.Domain.Constants;

/// <summary>
/// Describes if the result is in limits. 
/// </summary>
public enum PassedEnum
{
    /// <summary>
    /// The numbers do not follow the declaration order: Passed is 1, Failed is 2, Border is 3, and
    /// the overrides are 4 and 5. Stored values depend on these numbers.
    /// </summary>
    Undefined = 0,

    /// <summary>
    /// Failed
    /// </summary>
    Failed = 2,

    /// <summary>
    /// Border - used for statistics
    /// </summary>
    Border = 3,

    /// <summary>
    /// Passed
    /// </summary>
    Passed = 1,

    /// <summary>
    /// Measurement value is out of the specified Limits, but is stored back to DB.
    /// This can be caused if user actively accepts the job measurement out of the specified limits.
    /// </summary>
    Failed_Override = 5,

    /// <summary>
    /// Measurement value is in the specified Limits, but the value is also stored back to DB.
    /// </summary>
    Passed_Override = 4,
    Inconclusive = 6,
}
