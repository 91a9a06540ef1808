/*
 * Converts data-type values into and out of the domain enum: domain to DTO, DTO to domain, and a
 * persistence-model enum to domain. Each method is a switch that pairs the fifteen members by
 * name, so the underlying numbers of the three enums need not match, and a value without an arm
 * throws ArgumentOutOfRangeException. The DTO-to-domain method takes a nullable value and rejects
 * null before switching, while the other two take plain enum values. The two MapToEntity overloads
 * are chosen by the static type of the argument, so a DTO value and a persistence-model value each
 * reach their own switch.
 */
using Selratia.CustomProperties.Abstractions.Enums;
using Selratia.CustomProperties.Infrastructure.Persistence.Models.Enums;
using JetBrains.Annotations;
using DtoPropertyDataTypeEnum = Selratia.CustomProperties.Abstractions.Enums.PropertyDataTypeDtoEnum;
using EntityPropertyDataTypeEnum = Selratia.CustomProperties.Domain.Enums.PropertyDataTypeEntityEnum;

namespace Selratia.CustomProperties.Infrastructure.Mappers;

public static class PropertyDataTypeMapper
{
    /// <summary>
    /// Maps one domain value to the DTO member of the same name, for example domain Text to DTO
    /// Text.
    /// </summary>
    public static PropertyDataTypeDtoEnum MapToDto(EntityPropertyDataTypeEnum propertyDataType)
    {
        // A value outside the fifteen listed members, such as an integer cast into the domain
        // enum, falls to the discard arm and throws.
        return propertyDataType switch
        {
            EntityPropertyDataTypeEnum.Undefined => DtoPropertyDataTypeEnum.Undefined,
            EntityPropertyDataTypeEnum.Integer => DtoPropertyDataTypeEnum.Integer,
            EntityPropertyDataTypeEnum.Real => DtoPropertyDataTypeEnum.Real,
            EntityPropertyDataTypeEnum.String => DtoPropertyDataTypeEnum.String,
            EntityPropertyDataTypeEnum.Date => DtoPropertyDataTypeEnum.Date,
            EntityPropertyDataTypeEnum.Time => DtoPropertyDataTypeEnum.Time,
            EntityPropertyDataTypeEnum.DateTime => DtoPropertyDataTypeEnum.DateTime,
            EntityPropertyDataTypeEnum.Enum => DtoPropertyDataTypeEnum.Enum,
            EntityPropertyDataTypeEnum.Url => DtoPropertyDataTypeEnum.Url,
            EntityPropertyDataTypeEnum.RadioEnum => DtoPropertyDataTypeEnum.RadioEnum,
            EntityPropertyDataTypeEnum.ReadOnlyString => DtoPropertyDataTypeEnum.ReadOnlyString,
            EntityPropertyDataTypeEnum.Bool => DtoPropertyDataTypeEnum.Bool,
            EntityPropertyDataTypeEnum.File => DtoPropertyDataTypeEnum.File,
            EntityPropertyDataTypeEnum.LookupEnum => DtoPropertyDataTypeEnum.LookupEnum,
            EntityPropertyDataTypeEnum.Text => DtoPropertyDataTypeEnum.Text,
            _ => throw new ArgumentOutOfRangeException(nameof(propertyDataType), propertyDataType, "Unknown enum")
        };
    }

    /// <summary>
    /// The parameter type is nullable, but the JetBrains NotNull attribute tells analyzers that the
    /// argument must not be null, and the first statement enforces this at runtime.
    /// </summary>
    public static EntityPropertyDataTypeEnum MapToEntity([NotNull] PropertyDataTypeDtoEnum? propertyDataTypeDtoEnum)
    {
        // Throws ArgumentNullException for a null input. Without this line, null would match no
        // constant pattern, fall to the discard arm and surface as ArgumentOutOfRangeException
        // instead.
        System.ArgumentNullException.ThrowIfNull(propertyDataTypeDtoEnum);
        // After the null check, the patterns compare against the underlying value, so for example
        // DTO Date gives domain Date.
        return propertyDataTypeDtoEnum switch
        {
            DtoPropertyDataTypeEnum.Undefined => EntityPropertyDataTypeEnum.Undefined,
            DtoPropertyDataTypeEnum.Integer => EntityPropertyDataTypeEnum.Integer,
            DtoPropertyDataTypeEnum.Real => EntityPropertyDataTypeEnum.Real,
            DtoPropertyDataTypeEnum.String => EntityPropertyDataTypeEnum.String,
            DtoPropertyDataTypeEnum.Date => EntityPropertyDataTypeEnum.Date,
            DtoPropertyDataTypeEnum.Time => EntityPropertyDataTypeEnum.Time,
            DtoPropertyDataTypeEnum.DateTime => EntityPropertyDataTypeEnum.DateTime,
            DtoPropertyDataTypeEnum.Enum => EntityPropertyDataTypeEnum.Enum,
            DtoPropertyDataTypeEnum.Url => EntityPropertyDataTypeEnum.Url,
            DtoPropertyDataTypeEnum.RadioEnum => EntityPropertyDataTypeEnum.RadioEnum,
            DtoPropertyDataTypeEnum.ReadOnlyString => EntityPropertyDataTypeEnum.ReadOnlyString,
            DtoPropertyDataTypeEnum.Bool => EntityPropertyDataTypeEnum.Bool,
            DtoPropertyDataTypeEnum.File => EntityPropertyDataTypeEnum.File,
            DtoPropertyDataTypeEnum.LookupEnum => EntityPropertyDataTypeEnum.LookupEnum,
            DtoPropertyDataTypeEnum.Text => EntityPropertyDataTypeEnum.Text,

            _ => throw new ArgumentOutOfRangeException(nameof(propertyDataTypeDtoEnum), propertyDataTypeDtoEnum, "Unknown enum")
        };
    }

    /// <summary>
    /// Maps the persistence-model enum straight to the domain enum without going through the DTO
    /// type. It takes a non-nullable value, so it needs no null check.
    /// </summary>
    public static EntityPropertyDataTypeEnum MapToEntity(PropertyDataTypeEnum propertyDataTypeDtoEnum)
    {
        // Uses the same fifteen arms, keyed on the persistence-model members. A member added to
        // that enum without an arm here throws at runtime.
        return propertyDataTypeDtoEnum switch
        {
            PropertyDataTypeEnum.Undefined => EntityPropertyDataTypeEnum.Undefined,
            PropertyDataTypeEnum.Integer => EntityPropertyDataTypeEnum.Integer,
            PropertyDataTypeEnum.Real => EntityPropertyDataTypeEnum.Real,
            PropertyDataTypeEnum.String => EntityPropertyDataTypeEnum.String,
            PropertyDataTypeEnum.Date => EntityPropertyDataTypeEnum.Date,
            PropertyDataTypeEnum.Time => EntityPropertyDataTypeEnum.Time,
            PropertyDataTypeEnum.DateTime => EntityPropertyDataTypeEnum.DateTime,
            PropertyDataTypeEnum.Enum => EntityPropertyDataTypeEnum.Enum,
            PropertyDataTypeEnum.Url => EntityPropertyDataTypeEnum.Url,
            PropertyDataTypeEnum.RadioEnum => EntityPropertyDataTypeEnum.RadioEnum,
            PropertyDataTypeEnum.ReadOnlyString => EntityPropertyDataTypeEnum.ReadOnlyString,
            PropertyDataTypeEnum.Bool => EntityPropertyDataTypeEnum.Bool,
            PropertyDataTypeEnum.File => EntityPropertyDataTypeEnum.File,
            PropertyDataTypeEnum.LookupEnum => EntityPropertyDataTypeEnum.LookupEnum,
            PropertyDataTypeEnum.Text => EntityPropertyDataTypeEnum.Text,
            _ => throw new ArgumentOutOfRangeException(nameof(propertyDataTypeDtoEnum), propertyDataTypeDtoEnum, "Unknown enum")
        };
    }
}
