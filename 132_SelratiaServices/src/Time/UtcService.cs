using System;
using Selratia.Domain.Interfaces.Services;
using Selratia.Startup.Common.Abstractions;

namespace Selratia.Services.Time;

/// <summary>
/// Checks that date-times are UTC and converts them to local time for the app type that needs it.
/// </summary>
public class UtcService : IUtcService
{
    /// <summary>
    ///   This method is responsible for forfilling the requirements that DateTimes in the domain have to be in UTC all the time
    ///   without having any DateTimeKind.Unspecified DateTimes in our database. When the database converts its value
    ///   (which is UTC) into a DateTime, we have to call this method to check if the DateTimeKind is in UTC and only contains DateTimes
    ///   in UTC.
    /// </summary>
    /// <param name="input"></param>
    /// <param name="appType"></param>
    public DateTime GetAdjustedDateTime(DateTime input, IAppType appType)
    {
        // Unspecified or Local kinds are rejected, so values read from the database must be marked
        // as UTC before they are passed in.
        if (input.Kind != DateTimeKind.Utc)
        {
            throw new Exception("The date-time must always be in UTC!");
        }

        if (appType.IsColibri)
        {
            // For this app type only, the value is converted to local time, and the returned Kind
            // is Local.
            return new DateTimeOffset(input).LocalDateTime;
        }

        return input;
    }
}
