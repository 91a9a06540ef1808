/*
 * Spectrum measurement conditions: required geometry, an optional UV setting and optional
 * instrument descriptors.
 */
using System.ComponentModel.DataAnnotations;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record SpectrumConditionDto
{
    public required Geometry Geometry { get; init; }
    public UvSettingDto? UvSetting { get; init; }
    /// <summary>
    /// Length caps apply only when DataAnnotations validation runs; null values pass them.
    /// </summary>
    [MaxLength(50)]
    public string? Aperture { get; init; }
    [MaxLength(200)]
    public string? InstrumentName { get; init; }
    [MaxLength(200)]
    public string? InstrumentSerialNumber { get; init; }
}
