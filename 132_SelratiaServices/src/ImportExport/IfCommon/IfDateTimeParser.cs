/*
 * Combines separate date and time strings and parses them exactly as "dd-MM-yyyy HH:mm:ss" with
 * the invariant culture. On failure it logs the combined text and returns the current UTC time
 * instead of throwing.
 */
using System.Globalization;

using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;

namespace Selratia.Services.ImportExport.IfCommon;

public class IfDateTimeParser : IIfDateTimeParser
{
    private readonly IColibriLoggerSingleton logger;
    private const string DateFormat = "dd-MM-yyyy HH:mm:ss";

    public IfDateTimeParser(IColibriLoggerSingleton logger)
    {
        this.logger = logger;
    }

    public DateTime TryParseDateTime(string? date, string? time)
    {
        // A null part becomes "?", so the exact parse fails and the input is logged.
        string dateStr = $"{date ?? "?"} {time ?? "?"}";
        bool dateSuccessfullyParsed = DateTime.TryParseExact(
            dateStr, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result);

        if (!dateSuccessfullyParsed)
        {
            logger.ErrorFormat($"Parse date failed: '{{0}}'.", dateStr);
            // The fallback has Kind Utc, while a parsed value has Kind Unspecified.
            result = DateTime.UtcNow;
        }

        return result;
    }
}
