using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Selratia.CustomProperties.Domain.Settings;

/// <summary>
/// Configuration for the in-memory runtime cache used by the CustomProperties service.
/// </summary>
public class CacheSettings : IValidatableObject
{
    /// <summary>
    /// These defaults apply only when the matching minutes setting is null; a configured value
    /// always overrides them.
    /// </summary>
    private static readonly TimeSpan DefaultSlidingExpiration = TimeSpan.FromMinutes(2);
    private static readonly TimeSpan DefaultAbsoluteExpiration = TimeSpan.FromMinutes(10);

    /// <summary>
    /// Gets or sets the configuration section name used to bind <see cref="CacheSettings"/>.
    /// </summary>
    public const string SectionName = "CacheSettings";

    /// <summary>
    /// The Range checks apply only to values that are set; a null setting passes them and falls
    /// back to the default. 1440 minutes is one day.
    /// </summary>
    private const int MinExpirationInMinutes = 1;
    private const int MaxExpirationInMinutes = 1440;

    /// <summary>
    /// Gets or sets the sliding cache expiration in minutes.
    /// Sliding expiration resets the cache lifetime each time the cached value is accessed.
    /// </summary>
    [Range(MinExpirationInMinutes, MaxExpirationInMinutes, ErrorMessage = "SlidingExpirationInMinutes must be between 1 and 1440 minutes.")]
    public int? SlidingExpirationInMinutes { get; set; }

    /// <summary>
    /// Gets or sets the absolute cache expiration in minutes.
    /// Absolute expiration defines the maximum lifetime of a cached value.
    /// </summary>
    [Range(MinExpirationInMinutes, MaxExpirationInMinutes, ErrorMessage = "AbsoluteExpirationInMinutes must be between 1 and 1440 minutes.")]
    public int? AbsoluteExpirationInMinutes { get; set; }

    /// <summary>
    /// Gets the sliding cache expiration, falling back to the default when not configured.
    /// </summary>
    public TimeSpan SlidingExpiration =>
        this.SlidingExpirationInMinutes.HasValue
            ? TimeSpan.FromMinutes(this.SlidingExpirationInMinutes.Value)
            : DefaultSlidingExpiration;

    /// <summary>
    /// Gets the absolute cache expiration, falling back to the default when not configured.
    /// </summary>
    public TimeSpan AbsoluteExpiration =>
        this.AbsoluteExpirationInMinutes.HasValue
            ? TimeSpan.FromMinutes(this.AbsoluteExpirationInMinutes.Value)
            : DefaultAbsoluteExpiration;

    /// <inheritdoc/>
    public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
    {
        // The check compares the resolved TimeSpans, so defaults count too. Sliding 15 with no
        // absolute value compares 15 min against the 10 min default and fails.
        if (this.SlidingExpiration > this.AbsoluteExpiration)
        {
            // Both member names are attached so the error can be shown against either setting.
            yield return new ValidationResult(
                $"{nameof(SlidingExpirationInMinutes)} ({this.SlidingExpiration.TotalMinutes} min) must not be greater than {nameof(AbsoluteExpirationInMinutes)} ({this.AbsoluteExpiration.TotalMinutes} min).",
                [nameof(SlidingExpirationInMinutes), nameof(AbsoluteExpirationInMinutes)]);
        }
    }
}
