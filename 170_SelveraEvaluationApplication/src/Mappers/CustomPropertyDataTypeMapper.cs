using Selratia.CustomProperties.Abstractions.Enums;
using Selvera.Evaluation.Domain.Models.Enumerations;
using System;

namespace Selvera.Evaluation.Application.Mappers;

/// <summary>
/// Translates the domain property data type into the custom-properties engine enum.
/// </summary>
public static class CustomPropertyDataTypeMapper
{
    /// <summary>
    /// Null and any unlisted value fall through to the discard arm and throw
    /// ArgumentOutOfRangeException, so a new enum member must be added here before use.
    /// </summary>
    public static CustomPropertyDataTypeEnum ToDto(PropertyDataTypeDtoEnum? dataType) => dataType switch
    {
        PropertyDataTypeDtoEnum.Boolean => CustomPropertyDataTypeEnum.Boolean,
        PropertyDataTypeDtoEnum.DateTime => CustomPropertyDataTypeEnum.DateTime,
        PropertyDataTypeDtoEnum.Decimal => CustomPropertyDataTypeEnum.Decimal,
        PropertyDataTypeDtoEnum.Integer => CustomPropertyDataTypeEnum.Integer,
        PropertyDataTypeDtoEnum.Text => CustomPropertyDataTypeEnum.Text,
        PropertyDataTypeDtoEnum.Enumeration => CustomPropertyDataTypeEnum.Enumeration,
        PropertyDataTypeDtoEnum.Example => CustomPropertyDataTypeEnum.Example,
        PropertyDataTypeDtoEnum.Object => CustomPropertyDataTypeEnum.Object,
        PropertyDataTypeDtoEnum.MultilineText => CustomPropertyDataTypeEnum.Multiline,
        PropertyDataTypeDtoEnum.Email => CustomPropertyDataTypeEnum.Email,
        PropertyDataTypeDtoEnum.Telephone => CustomPropertyDataTypeEnum.Telephone,
        PropertyDataTypeDtoEnum.Example_entitiesWithoutTypeParam => CustomPropertyDataTypeEnum.ExampleEntitiesWithoutTypeParam,
        PropertyDataTypeDtoEnum.ListOfIntegers => CustomPropertyDataTypeEnum.ListOfIntegers,
        PropertyDataTypeDtoEnum.ListOfText => CustomPropertyDataTypeEnum.ListOfText,
        PropertyDataTypeDtoEnum.MultiselectEnumeration => CustomPropertyDataTypeEnum.MultiselectEnumeration,
        _ => throw new ArgumentOutOfRangeException(nameof(dataType), $"Not expected data type value: {dataType}")
    };
}
