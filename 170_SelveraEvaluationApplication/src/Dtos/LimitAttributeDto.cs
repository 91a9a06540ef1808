/*
 * Identifies a limit attribute by type id; code-built instances look up their display text, while
 * deserialized ones keep the stored text.
 */
using System;
using System.Text.Json.Serialization;
using Selvera.Evaluation.Application.Mappers;

namespace Selvera.Evaluation.Application.Dtos;

public record LimitAttributeDto
{
    public LimitAttributeDto(Guid typeOid)
    {
        TypeOid = typeOid;
        DisplayText = AttributeMapper.GetAttributeDisplayText(TypeOid);
    }

    /// <summary>
    /// Marked so the JSON deserializer keeps the stored text instead of using the lookup
    /// constructor.
    /// </summary>
    [JsonConstructor]
    public LimitAttributeDto(Guid typeOid, string displayText)
    {
        TypeOid = typeOid;
        DisplayText = displayText;
    }

    public Guid TypeOid { get; init; }
    public string DisplayText { get; init; }
}
