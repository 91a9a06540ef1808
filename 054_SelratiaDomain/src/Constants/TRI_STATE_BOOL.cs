namespace Selratia.Domain.Constants;

/// <summary>
/// Specifies a tri-state boolean value used for flexible logic conditions.
/// </summary>
public enum TRI_STATE_BOOL
{
    /// <summary>
    /// The value is being ignored or does not matter
    /// </summary>
    DONT_CARE = 0,

    /// <summary>
    /// value is true
    /// </summary>
    TRUE,

    /// <summary>
    /// value is false
    /// </summary>
    FALSE
}
