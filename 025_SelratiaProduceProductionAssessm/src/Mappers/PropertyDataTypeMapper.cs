/*
 * Converts property data types from two sources, the custom-property enum and the domain constant
 * type, into the production assessment PropertyDataTypeEnum. Each method is a static switch over
 * four kinds: bool, integer, string and real. Any other value raises InvalidEnumArgumentException
 * carrying its numeric value. The two overloads named MapDomainConstantsToDomainEnums are chosen
 * at compile time by the argument's type.
 */
using System.ComponentModel;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

public class PropertyDataTypeMapper
    {
        /// <summary>
        /// Gives the same mapping as the custom-property overload of
        /// MapDomainConstantsToDomainEnums below. For example, Real maps to Real, while a value
        /// cast from an undefined integer falls to the throwing arm.
        /// </summary>
        public static PropertyDataTypeEnum MapToDomainEnums(CustomPropertyDataTypeEnum propertyDataType)
        {
            return propertyDataType switch
            {
                CustomPropertyDataTypeEnum.Bool => PropertyDataTypeEnum.Bool,
                CustomPropertyDataTypeEnum.Integer => PropertyDataTypeEnum.Integer,
                CustomPropertyDataTypeEnum.String => PropertyDataTypeEnum.String,
                CustomPropertyDataTypeEnum.Real => PropertyDataTypeEnum.Real,
                _ => throw new InvalidEnumArgumentException(nameof(propertyDataType), (int)propertyDataType, typeof(PropertyDataType))
            };
        }

        /// <summary>
        /// Matches the upper-case constant members, so a caller holding a domain constant lands
        /// here rather than in the custom-property overload.
        /// </summary>
        public static PropertyDataTypeEnum MapDomainConstantsToDomainEnums(PropertyDataType propertyDataType)
        {
            return propertyDataType switch
            {
                PropertyDataType.BOOL => PropertyDataTypeEnum.Bool,
                PropertyDataType.INTEGER => PropertyDataTypeEnum.Integer,
                PropertyDataType.REAL => PropertyDataTypeEnum.Real,
                PropertyDataType.STRING => PropertyDataTypeEnum.String,
                _ => throw new InvalidEnumArgumentException(nameof(propertyDataType), (int)propertyDataType, typeof(PropertyDataType)),
            };
        }

        public static PropertyDataTypeEnum MapDomainConstantsToDomainEnums(CustomPropertyDataTypeEnum propertyDataType)
        {
            return propertyDataType switch
            {
                CustomPropertyDataTypeEnum.Bool => PropertyDataTypeEnum.Bool,
                CustomPropertyDataTypeEnum.Integer => PropertyDataTypeEnum.Integer,
                CustomPropertyDataTypeEnum.String => PropertyDataTypeEnum.String,
                CustomPropertyDataTypeEnum.Real => PropertyDataTypeEnum.Real,
                _ => throw new InvalidEnumArgumentException(nameof(propertyDataType), (int)propertyDataType, typeof(PropertyDataType)),
            };
        }
        
    }
