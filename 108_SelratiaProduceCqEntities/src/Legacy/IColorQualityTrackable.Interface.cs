/*
 * Requires a settable ColorQualityTrackingState and a settable string collection,
 * ModifiedProperties, that can be replaced whole.
 */
#region Using Directives

using System.Collections.Generic;

#endregion

namespace Selratia.Produce.Cq.Entities.Legacy
{
    public interface IColorQualityTrackable
    {
        ColorQualityTrackingState TrackingState { get; set; }
        ICollection<string> ModifiedProperties { get; set; }
    }
}
