/*
 * Converts UTC timestamps into the signed-in user's time zone, formats date-times as short text,
 * and reads DateTime values back from serialized strings. The time zone is read from the current
 * claims principal on every call, so results depend on who is signed in when a method runs.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using System;
using System.Linq;

namespace Selratia.Biz.DateAndTime;

public class DateTimeService : IDateTimeService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ISerializationService serializationService;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    public DateTimeService(ISerializationService serializationService, IColibriLoggerSingleton logger, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        this.serializationService = serializationService;
        this.logger = logger;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
    }

    public DateTime GetLocalDateTime(DateTime utcDateTime)
    {
        // The zone is looked up per call, not cached; ConvertTimeFromUtc throws an
        // ArgumentException when utcDateTime has Kind Local.
        var localTimeZone = colibriClaimsPrincipalProvider.ClaimsPrincipal.UserTimezone();

        return TimeZoneInfo.ConvertTimeFromUtc(
            utcDateTime,
            localTimeZone
        );
    }

    public DateTime? GetLocalDateTime(DateTime? utcDateTime)
    {
        if (utcDateTime.HasValue == false)
        {
            return null;
        }

        return GetLocalDateTime(utcDateTime.Value);
    }

    /// <summary>
    /// Uses the current culture's short date and time patterns and does no time-zone conversion, so
    /// convert the value first if local time is wanted.
    /// </summary>
    public string GetFormattedDateTimeShort(DateTime dateTime)
    {
        return dateTime.ToShortDateString(
            ) + " " + dateTime.ToShortTimeString();
    }

    public DateTime? GetDateTimeFromSerializedString(string str)
    {
        try
        {
            // The "<?>" marker yields null without reaching the serializer.
            if (str == "<?>")
            {
                return null;
            }

            return serializationService.Deserialize<DateTime>(str, SerializationContext.BlobDeblob);
        }
        catch(Exception exception)
        {
            // A failed deserialization is logged at debug level and swallowed, so callers get null
            // both for the marker and for unreadable input.
            logger.DebugFormat("Could not read DateTime from string.", exception);
        }
        return null;

    }
}
