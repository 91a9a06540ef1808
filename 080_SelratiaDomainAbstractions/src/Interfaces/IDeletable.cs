using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.Abstractions.Interfaces;

/// <summary>
/// Interface for the ability to have a custom Delete behaviour when deleting a line item in a collection. Is only useful when
/// Delete of an already persisted line item doesn't just set the TrackingState to deleted but performs other actions.
/// </summary>
public interface IDeletable{
    /// <summary>
    /// Called only for records not in the Added state; added records are just removed from the
    /// collection.
    /// </summary>
    void SetTrackingStateToDeleted();
}
