/*
 * Converts a nullable custom-property data type enum from the custom-properties library into the
 * evaluation domain's own data type enum. The mapping is one-to-one by member name, and it fails
 * loudly on anything it does not recognise instead of choosing a fallback.
 */
using Selratia.CustomProperties.Abstractions.Enums;
using Selvera.Evaluation.Domain.Models.Enumerations;
using System;

namespace Selvera.Evaluation.Application.Mappers;

public static class CustomPropertyDataTypeMapper
{
    /// <summary>
    /// A null argument matches none of the constant patterns, so it falls to the discard arm and
    /// throws ArgumentOutOfRangeException, just as an unlisted or out-of-range numeric value would.
    /// Callers that may hold null must handle that before calling. A member added to the source
    /// enum also throws until an arm is added here.
    /// </summary>
    public static CustomPropertyDataTypeEnum ToDto(PropertyDataTypeDtoEnum? dataType) => dataType switch
    {
        PropertyDataTypeDtoEnum.Bool => CustomPropertyDataTypeEnum.Bool,
        PropertyDataTypeDtoEnum.DateTime => CustomPropertyDataTypeEnum.DateTime,
        PropertyDataTypeDtoEnum.Real => CustomPropertyDataTypeEnum.Real,
        PropertyDataTypeDtoEnum.Integer => CustomPropertyDataTypeEnum.Integer,
        PropertyDataTypeDtoEnum.Text => CustomPropertyDataTypeEnum.Text,
        PropertyDataTypeDtoEnum.Enum => CustomPropertyDataTypeEnum.Enum,
        PropertyDataTypeDtoEnum.String => CustomPropertyDataTypeEnum.String,
        PropertyDataTypeDtoEnum.Date => CustomPropertyDataTypeEnum.Date,
        PropertyDataTypeDtoEnum.Time => CustomPropertyDataTypeEnum.Time,
        PropertyDataTypeDtoEnum.Url => CustomPropertyDataTypeEnum.Url,
        PropertyDataTypeDtoEnum.RadioEnum => CustomPropertyDataTypeEnum.RadioEnum,
        PropertyDataTypeDtoEnum.ReadOnlyString => CustomPropertyDataTypeEnum.ReadOnlyString,
        PropertyDataTypeDtoEnum.File => CustomPropertyDataTypeEnum.File,
        PropertyDataTypeDtoEnum.LookupEnum => CustomPropertyDataTypeEnum.LookupEnum,
        _ => throw new ArgumentOutOfRangeException(nameof(dataType), $"Not expected data type value: {dataType}")
    };
}
