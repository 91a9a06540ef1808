/*
 * Carries the definition of one attribute type as an immutable record, keyed by a Guid: its text,
 * group and data type, display defaults, parameter names, linked type ids, a mandatory flag and
 * four default limit values. All values arrive through the one constructor, and the init accessors
 * allow later changes only through with-expressions or object initializers.
 */
namespace Selvera.Evaluation.Application.Dtos;

using Selvera.Evaluation.Domain.Models.Enumerations;

public record AttributeDefinitionDto
{
    /// <summary>
    /// Assigns each argument unchanged to the property of the same name, with no checks, so nulls,
    /// empty lists or out-of-order limits pass through as given.
    /// </summary>
    public AttributeDefinitionDto(
        Guid typeOid,
        string displayText,
        string? description,
        AttributeGroupTypeEnum groupType,
        AttributeDataTypeEnum dataType,
        int? defaultDecimalPlaces,
        int? defaultPreviewColumnIndex,
        IReadOnlyList<string>? parameterNames,
        IReadOnlyList<Guid>? linkedAttributeTypeOids,
        bool isMandatory,
        bool showLowerLimits,
        double? defaultLowerOuterValue,
        double? defaultLowerInnerValue,
        double defaultUpperInnerValue,
        double defaultUpperOuterValue)
    {
        TypeOid = typeOid;
        DisplayText = displayText;
        Description = description;
        GroupType = groupType;
        DataType = dataType;
        DefaultDecimalPlaces = defaultDecimalPlaces;
        DefaultPreviewColumnIndex = defaultPreviewColumnIndex;
        ParameterNames = parameterNames;
        LinkedAttributeTypeOids = linkedAttributeTypeOids;
        IsMandatory = isMandatory;
        ShowLowerLimits = showLowerLimits;
        DefaultLowerOuterValue = defaultLowerOuterValue;
        DefaultLowerInnerValue = defaultLowerInnerValue;
        DefaultUpperInnerValue = defaultUpperInnerValue;
        DefaultUpperOuterValue = defaultUpperOuterValue;
    }

    public Guid TypeOid { get; init; }

    public string DisplayText { get; init; }

    public string? Description { get; init; }

    public AttributeGroupTypeEnum GroupType { get; init; }

    public AttributeDataTypeEnum DataType { get; init; }

    public int? DefaultDecimalPlaces { get; init; }

    public int? DefaultPreviewColumnIndex { get; init; }

    /// <summary>
    /// Record equality compares these two lists by reference, so two instances holding equal but
    /// separate lists are not equal.
    /// </summary>
    public IReadOnlyList<string>? ParameterNames { get; init; }

    public IReadOnlyList<Guid>? LinkedAttributeTypeOids { get; init; }

    public bool IsMandatory { get; init; }

    public bool ShowLowerLimits { get; init; }

    /// <summary>
    /// Only the two lower defaults may be null; the upper pair is always set.
    /// </summary>
    public double? DefaultLowerOuterValue { get; init; }

    public double? DefaultLowerInnerValue { get; init; }

    public double DefaultUpperInnerValue { get; init; }

    public double DefaultUpperOuterValue { get; init; }
}
