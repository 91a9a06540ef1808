/*
 * Holds the setup of one limit attribute under an illuminant, including its flags, inner-limit
 * percent, value and deltas.
 */
using System.Text.Json.Serialization;

namespace Selvera.Evaluation.Application.Dtos;

public record TemplateIlluminantLimitConfigurationDto(
    LimitAttributeDto ParentLimitAttribute,
    bool KeyAttributeForJobResult,
    bool ManualEditInnerLimitValues,
    int? InnerLimitPercentOfLimit,
    double? LimitValue,
    IReadOnlyList<TemplateLimitDeltaDto> LimitDeltas)
{
    /// <summary>
    /// Derived from ParentLimitAttribute, so it is left out of JSON. It needs ParentLimitAttribute
    /// to be non-null.
    /// </summary>
    [JsonIgnore]
    public Guid ParentLimitAttributeOid => ParentLimitAttribute.TypeOid;
}
