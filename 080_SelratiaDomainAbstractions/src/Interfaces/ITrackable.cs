/*
 * Tracking state and modified property names, both settable; ModelBase implements this.
 */
using System.Collections.Generic;
using Selratia.Domain.Abstractions.Tracking;

namespace Selratia.Domain.Abstractions.Interfaces;

public interface ITrackable {
    TrackingState TrackingState { get; set; }
    ICollection<string> ModifiedProperties { get; set; }
}
