/*
 * Extensions that relabel a DateTime whose Kind is Unspecified as UTC, in place through ref,
 * keeping its ticks; Local and Utc values and a null stay unchanged.
 */
using System;

namespace Selratia.Produce.Cq.Entities.Common;

public static class ColorQualityDateTimeExtensions
{
    public static void UpdateDateTimeKind(this ref DateTime? dateTime)
    {
        if (!dateTime.HasValue)
        {
            return;
        }

        DateTime dateTimeValue = dateTime.Value;

        // A nullable's Value cannot be passed by ref, so this works on a copy that the next
        // assignment writes back.
        UpdateDateTimeKind(ref dateTimeValue);

        dateTime = dateTimeValue;
    }

    public static void UpdateDateTimeKind(this ref DateTime dateTime)
    {
        if (dateTime.Kind == DateTimeKind.Unspecified)
        {
            dateTime = DateTime.SpecifyKind(dateTime, DateTimeKind.Utc);
        }
    }
}
