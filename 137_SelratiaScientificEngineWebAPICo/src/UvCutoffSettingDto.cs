using System;
using System.ComponentModel.DataAnnotations;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace Selratia.ScientificEngine.WebAPI.Contracts;

public record UvCutoffSettingDto(
    UvCutoffDto Cutoff
) : UvSettingDto;

/// <summary>
/// The "cutoffType" property selects the subtype when reading; a value outside the four listed
/// names cannot be read as any cutoff.
/// </summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "cutoffType")]
[JsonDerivedType(typeof(Cutoff400Dto), "cutoff400")]
[JsonDerivedType(typeof(Cutoff420Dto), "cutoff420")]
[JsonDerivedType(typeof(Cutoff460Dto), "cutoff460")]
[JsonDerivedType(typeof(CustomCutoffDto), "custom")]
public abstract record UvCutoffDto;

public record Cutoff400Dto : UvCutoffDto;

public record Cutoff420Dto : UvCutoffDto;

public record Cutoff460Dto : UvCutoffDto;

public record CustomCutoffDto : UvCutoffDto
{
    /// <summary>
    /// Only this variant carries a number; the fixed cutoffs are told apart by their marker alone.
    /// </summary>
    [Range(1, 99)]
    public required int FilterPercentage { get; init; }
}
