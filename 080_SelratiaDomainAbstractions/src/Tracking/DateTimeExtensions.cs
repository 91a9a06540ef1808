using System;

namespace Selratia.Domain.Abstractions.Tracking;
public static class DateTimeExtensions {
    /// <summary>
    /// A null value is left null; only a present value has its kind adjusted.
    /// </summary>
    public static void UpdateDateTimeKind(ref DateTime? dateTime) {
        if(!dateTime.HasValue) {
            return;
        }

        var sureDt = dateTime.Value;
        // A copy goes through the non-nullable overload, because a nullable value cannot be passed
        // by reference as a plain DateTime.
        UpdateDateTimeKind(ref sureDt);
        dateTime = sureDt;
    }

    public static void UpdateDateTimeKind(ref DateTime dateTime) {
        // Only Unspecified is relabelled and the ticks are never shifted, so Local values stay
        // Local and 10:00 Unspecified becomes 10:00 UTC.
        if(dateTime.Kind == DateTimeKind.Unspecified) {
            // If kind was unspecified, set it to ISO 8601 conform
            // Expected: Assume hours are already in UTC format.
            dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        }
    }
}
