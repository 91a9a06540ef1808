using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.DomainMethods.ColorQualityAggregate;

public class MeasurementNameFormatters
{
    /// <summary>
    ///     Sequence counter.
    /// </summary>
    public const string Sequence = "$N";

    /// <summary>
    ///     Day of the month.
    /// </summary>
    public const string Day = "$D";

    /// <summary>
    ///     The month value (1 - 12)
    /// </summary>
    public const string Month = "$M";

    /// <summary>
    ///     The year value.
    /// </summary>
    public const string Year = "$Y";

    /// <summary>
    ///     The hour value.
    /// </summary>
    public const string Hour = "$h";

    /// <summary>
    ///     The minute value (0 - 59)
    /// </summary>
    public const string Minute = "$m";

    /// <summary>
    ///     The second value (0 - 59)
    /// </summary>
    public const string Second = "$s";


    /// <summary>
    ///     The name of the target.
    /// </summary>
    public const string TargetName = "$T";

    /// <summary>
    ///     The name of the color quality job.
    /// </summary>
    public const string JobName = "$CQJ";

    /// <summary>
    ///     The name of the color quality template.
    /// </summary>
    public const string TemplateName = "$CQT";
}

public static class MeasurementNameFormatting
{
    public static string GetDefaultSystemDefinedMeasurementNameFormat()
    {
        // With a resource text of "Measurement" this yields "Measurement_$N_$Y-$M-$D_$h:$m:$s",
        // e.g. "Measurement_3_2024-05-07_09:04:02" after Format.
        return $"{LiteralsResx.MEASUREMENT}" +
               $"_{MeasurementNameFormatters.Sequence}" +
               $"_{MeasurementNameFormatters.Year}-{MeasurementNameFormatters.Month}-{MeasurementNameFormatters.Day}" +
               $"_{MeasurementNameFormatters.Hour}:{MeasurementNameFormatters.Minute}:{MeasurementNameFormatters.Second}";
    }

    /// <summary>
    ///     Formats the given measurement name depending on fixed format specifiers within the <paramref name="format"/> string.
    /// </summary>
    /// <param name="format">The format string, must not contain invalid fixed format specifiers.</param>
    /// <param name="measurement">The measurement which is formatted</param>
    /// <param name="templateName">The name of the color quality template.</param>
    public static string Format(string format, JobMeasurement measurement, string templateName)
    {
        // Names are looked up only when their placeholder occurs; a missing target or job name
        // becomes an empty string rather than null.
        var replacementForTargetName = "";
        if (format.Contains(MeasurementNameFormatters.TargetName))
            replacementForTargetName = measurement.TargetMeasurement?.Name ?? "";

        var replacementForJobName = "";
        if (format.Contains(MeasurementNameFormatters.JobName))
            replacementForJobName = measurement.JobSequence?.ColorQuality?.Name ?? "";

        var replacementForSequenceNumber = 0;
        if (format.Contains(MeasurementNameFormatters.Sequence))
        {
            // Sequence numbering needs an attached sequence, so an unattached measurement fails
            // loudly instead of being named with 0.
            if (measurement.JobSequence is null)
                throw new InvalidOperationException("format refers to the sequence number, but the sequence is not set yet");

            if (measurement.JobSequence is JobSequence sequence)
            {
                replacementForSequenceNumber = sequence.Sequence;
            }
        }

        var replacementForCreationDate = measurement.CreationDate;
        // Replacement order matters: "$M" runs before "$m" and is case-sensitive, so minutes are
        // not taken as months, and "$T" runs before "$CQT" is reached only because "$CQT" does not
        // contain "$T" as a substring. Values inserted by earlier replacements can be rewritten by
        // later ones if they contain placeholder text.
        return format
            .Replace(MeasurementNameFormatters.Day, replacementForCreationDate.Day.ToString("D2"))//01-31
            .Replace(MeasurementNameFormatters.Month, replacementForCreationDate.Month.ToString("D2")) //1-12
            .Replace(MeasurementNameFormatters.Year, replacementForCreationDate.Year.ToString())
            .Replace(MeasurementNameFormatters.Hour, replacementForCreationDate.Hour.ToString("D2"))
            .Replace(MeasurementNameFormatters.Minute, replacementForCreationDate.Minute.ToString("D2"))
            .Replace(MeasurementNameFormatters.Second, replacementForCreationDate.Second.ToString("D2"))
            .Replace(MeasurementNameFormatters.Sequence, replacementForSequenceNumber.ToString())
            .Replace(MeasurementNameFormatters.TargetName, replacementForTargetName)
            .Replace(MeasurementNameFormatters.JobName, replacementForJobName)
            .Replace(MeasurementNameFormatters.TemplateName, templateName);
    }
}
