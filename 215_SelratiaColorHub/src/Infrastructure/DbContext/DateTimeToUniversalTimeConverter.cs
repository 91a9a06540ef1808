/*
 * Converts DateTime values to UTC before saving, and marks values read back as UTC without
 * shifting them.
 */
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace Selratia.ColorHub.Infrastructure.DbContext;

public class DateTimeToUniversalTimeConverter : ValueConverter<DateTime, DateTime>
{
    /// <summary>
    /// ToUniversalTime treats Unspecified values as local time, so those values shift when written.
    /// </summary>
    public DateTimeToUniversalTimeConverter()
        : base(v => v.ToUniversalTime(),
               v => DateTime.SpecifyKind(v, DateTimeKind.Utc))
    {
    }
}
