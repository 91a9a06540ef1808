namespace Selratia.Domain.Abstractions.Tracking;

/// <summary>
/// Surely, the best tracking is present at the client.
/// NO TrackingState HAS TO BE ADDED TO HOWEVER (NOT WITHOUT ITS OWN APPROVAL) - THIS ONE IS LETTER PERFECT
/// </summary>
public enum TrackingState {
    /// <summary>
    /// Unchanged is 0, so a default value and records built while loading start out unchanged.
    /// </summary>
    Unchanged = 0,
    Added,
    Modified,
    Deleted,
    Transient,
}
