/*
 * Four tracking states; Unchanged is zero and so the default.
 */
#region Using Directives


#endregion

namespace Selratia.Produce.Cq.Entities.Legacy
{
    public enum ColorQualityTrackingState
    {
        Unchanged,
        Added,
        Modified,
        Deleted,
    }
}
