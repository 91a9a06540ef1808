using System.Globalization;
using System.Text.RegularExpressions;
using Selratia.CustomProperties.Abstractions.Dtos;
using Selratia.CustomProperties.Abstractions.Enums;
using Selvera.Evaluation.Common.Exceptions.Jobs;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Services;

/// <summary>
/// Resolves token-based naming schemas for jobs and measurements.
/// </summary>
public static partial class SchemaResolver
{
    private const string DefaultMeasurementNameSchema = "Measurement <$N> <SY>-<SM>-<SD> <Sh>:<Sm>:<Ss>";
    private const string DefaultJobNameSchema = "<Date, yyyy-MM-dd HH:mm:ss>";

    /// <summary>
    /// Reserved placeholder accepted in naming schemas to apply the service default.
    /// </summary>
    public const string DefaultToken = "<Default>";

    /// <summary>
    /// Token contents cannot contain angle brackets, so "&lt;a&lt;b&gt;" matches only "&lt;b&gt;"
    /// and nested brackets are never treated as one token.
    /// </summary>
    private static readonly Regex TokenPattern = TokenRegex();

    [GeneratedRegex(@"<([^<>]+)>", RegexOptions.Compiled)]
    private static partial Regex TokenRegex();

    /// <summary>
    /// Resolves the job name from a token-based schema.
    /// Falls back to the job's saved schema, then the service default, when no schema is specified.
    /// </summary>
    /// <param name="requestedJobName">The job name from the request, may be null or empty.</param>
    /// <param name="job">The job aggregate.</param>
    /// <param name="customProperties">Custom property values of the job, keyed by property name.</param>
    /// <param name="propertyDefinitions">Property type definitions for resolving enumeration values to labels.</param>
    /// <param name="localTime">The local time of the job owner.</param>
    /// <returns>The resolved job name, truncated to the max length.</returns>
    public static string ResolveJobNameSchema(
        string? requestedJobName,
        Job job,
        IReadOnlyDictionary<string, string> customProperties,
        IReadOnlyList<PropertyTypeDto> propertyDefinitions,
        DateTime localTime)
    {
        if (string.IsNullOrWhiteSpace(requestedJobName))
        {
            // Order of fallback: request value, then the job's saved schema, then the service
            // default; whitespace-only values count as absent.
            requestedJobName = !string.IsNullOrWhiteSpace(job.SavingSettings.JobNameSchema)
                ? job.SavingSettings.JobNameSchema
                : DefaultJobNameSchema;
        }

        // The reserved token is compared after trimming, so " <Default> " also selects the service
        // default.
        if (requestedJobName.Trim() == DefaultToken)
        {
            requestedJobName = DefaultJobNameSchema;
        }

        var jobName = ResolveSchema(
            requestedJobName,
            token => ResolveJobToken(token, job, customProperties, propertyDefinitions, localTime));

        // A schema made only of whitespace or of tokens resolving to empty text yields no usable
        // name and is rejected.
        if (string.IsNullOrWhiteSpace(jobName))
        {
            throw new UnresolvedJobNameException();
        }

        // Truncation happens after token replacement, so a long property value can cut off later
        // parts of the name.
        return jobName.Length > Job.MaxNameLength
            ? jobName[..Job.MaxNameLength]
            : jobName;
    }

    /// <summary>
    /// Resolves the measurement name for a specific target and measurement number.
    /// </summary>
    /// <param name="schema">The job's measurement naming schema.</param>
    /// <param name="job">The job aggregate.</param>
    /// <param name="target">The target color.</param>
    /// <param name="measurementNumber">The 1-based measurement number.</param>
    /// <param name="localTime">The local time of the job owner.</param>
    public static string ResolveMeasurementNameSchema(
        string schema,
        Job job,
        TargetColor target,
        int measurementNumber,
        DateTime localTime)
    {
        // Unlike the job name, an empty measurement schema is not replaced by the default and
        // resolves to an empty name.
        var resolvedSchema = schema.Trim() == DefaultToken ? DefaultMeasurementNameSchema : schema;

        // Times are formatted with the invariant culture so names do not depend on the server's
        // locale; unknown tokens are written back unchanged.
        var result = ResolveSchema(resolvedSchema, token => token switch
        {
            "$N" => measurementNumber.ToString(CultureInfo.InvariantCulture),
            "SY" => localTime.ToString("yyyy", CultureInfo.InvariantCulture),
            "SM" => localTime.ToString("MM", CultureInfo.InvariantCulture),
            "SD" => localTime.ToString("dd", CultureInfo.InvariantCulture),
            "Sh" => localTime.ToString("HH", CultureInfo.InvariantCulture),
            "Sm" => localTime.ToString("mm", CultureInfo.InvariantCulture),
            "Ss" => localTime.ToString("ss", CultureInfo.InvariantCulture),
            "ST" => target.ColorName,
            "SJ" => job.JobName,
            _ => $"<{token}>",
        });

        // Measurement names are limited by JobSavingSettings.MaxNameLength, a different limit from
        // the job name's.
        return result.Length > JobSavingSettings.MaxNameLength
            ? result[..JobSavingSettings.MaxNameLength]
            : result;
    }

    /// <summary>
    /// Replaces <c>&lt;token&gt;</c> placeholders in the schema using the provided resolver.
    /// </summary>
    private static string ResolveSchema(string schema, Func<string, string> resolveToken)
    {
        return TokenPattern.Replace(schema, match => resolveToken(match.Groups[1].Value));
    }

    /// <summary>
    /// Resolves a job-level naming token: <c>&lt;Standard&gt;</c>, <c>&lt;Date, yyyy-MM-dd HH:mm:ss&gt;</c>,
    /// or <c>&lt;property:Name&gt;</c>. Unresolved tokens are kept as written.
    /// </summary>
    private static string ResolveJobToken(
        string token,
        Job job,
        IReadOnlyDictionary<string, string> customProperties,
        IReadOnlyList<PropertyTypeDto> propertyDefinitions,
        DateTime localTime)
    {
        // Token names are matched case-sensitively; "standard" falls through and stays as written.
        if (token == "Standard")
        {
            return ResolveStandardToken(token, job);
        }

        var dateMatch = DateTokenRegex().Match(token);
        if (dateMatch.Success)
        {
            // The text after "Date," is passed as a .NET format string, e.g. "<Date, yyyy>" gives
            // "2024" for a local time in that year.
            return localTime.ToString(dateMatch.Groups["format"].Value, CultureInfo.InvariantCulture);
        }

        var propertyMatch = PropertyTokenRegex().Match(token);
        if (propertyMatch.Success)
        {
            var resolved = ResolvePropertyValue(propertyMatch.Groups["name"].Value, customProperties, propertyDefinitions);
            // A property that cannot be resolved keeps its placeholder text instead of
            // disappearing from the name.
            if (resolved is not null)
            {
                return resolved;
            }
        }

        return $"<{token}>";
    }

    /// <summary>
    /// Resolves the property value via the plain property name lookup and converts
    /// enumeration values to their labels.
    /// </summary>
    private static string? ResolvePropertyValue(
        string propertyName,
        IReadOnlyDictionary<string, string> customProperties,
        IReadOnlyList<PropertyTypeDto> propertyDefinitions)
    {
        if (!customProperties.TryGetValue(propertyName, out var value) || string.IsNullOrWhiteSpace(value))
        {
            return null;
        }

        // Properties are matched to definitions by PropertyTypeId equal to the property name;
        // without a definition the raw value is used.
        var definition = propertyDefinitions.FirstOrDefault(d => d.PropertyTypeId == propertyName);
        if (definition is null)
        {
            return value;
        }

        if (definition.DataType != PropertyDataTypeDtoEnum.Enum)
        {
            return value;
        }

        // An enumeration value without a matching entry returns null, so the caller keeps the
        // placeholder.
        return definition.PropertyEnumerations?.FirstOrDefault(e => e.PropertyValue == value)?.Label;
    }

    /// <summary>
    /// Resolves the <c>&lt;Standard&gt;</c> token to the color name of the job's earliest target
    /// when the job is based on a template.
    /// </summary>
    private static string ResolveStandardToken(string token, Job job)
    {
        // The caller already checks for "Standard", so this guard only matters for other callers.
        if (token != "Standard")
        {
            return $"<{token}>";
        }

        if (string.IsNullOrEmpty(job.TemplateName))
        {
            return $"<{token}>";
        }

        // Ordering by creation date with Id as tie-break makes the chosen target deterministic
        // when dates are equal.
        return job.Targets
            .OrderBy(t => t.CreationDate)
            .ThenBy(t => t.Id)
            .FirstOrDefault()
            ?.ColorName ?? $"<{token}>";
    }

    [GeneratedRegex(@"^Date,\s*(?<format>.+)$")]
    private static partial Regex DateTokenRegex();

    [GeneratedRegex(@"^property:(?<name>.+)$")]
    private static partial Regex PropertyTokenRegex();
}
