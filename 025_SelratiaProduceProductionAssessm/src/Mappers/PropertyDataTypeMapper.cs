using System.ComponentModel;
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

/// <summary>
/// Translates property data types from the custom-properties contract and from the shared domain
/// constants into this service's own data-type enum, so each new data type must be added to every
/// switch below.
/// </summary>
public class PropertyDataTypeMapper
    {
        public static PropertyDataTypeEnum MapToDomainEnums(CustomPropertyDataTypeEnum propertyDataType)
        {
            // Any value not listed throws InvalidEnumArgumentException, so a data type added
            // upstream fails here until it is mapped.
            return propertyDataType switch
            {
                CustomPropertyDataTypeEnum.BOOL => PropertyDataTypeEnum.BOOL,
                CustomPropertyDataTypeEnum.BYTE => PropertyDataTypeEnum.BYTE,
                CustomPropertyDataTypeEnum.INT => PropertyDataTypeEnum.INT,
                CustomPropertyDataTypeEnum.LONG => PropertyDataTypeEnum.LONG,
                CustomPropertyDataTypeEnum.SHORT => PropertyDataTypeEnum.SHORT,
                CustomPropertyDataTypeEnum.UNSIGNEDINT => PropertyDataTypeEnum.UNSIGNEDINT,
                CustomPropertyDataTypeEnum.UNSIGNEDLONG => PropertyDataTypeEnum.UNSIGNEDLONG,
                CustomPropertyDataTypeEnum.UNSIGNEDSHORT => PropertyDataTypeEnum.UNSIGNEDSHORT,
                CustomPropertyDataTypeEnum.STRING => PropertyDataTypeEnum.STRING,
                CustomPropertyDataTypeEnum.DOUBLE => PropertyDataTypeEnum.FLOAT,
                CustomPropertyDataTypeEnum.UNSIGNEDBYTE => PropertyDataTypeEnum.UNSIGNEDBYTE,
                CustomPropertyDataTypeEnum.SIGNEDBYTE => PropertyDataTypeEnum.SIGNEDBYTE,
                CustomPropertyDataTypeEnum.UNIXDATETIME => PropertyDataTypeEnum.UNIXDATETIME,
                CustomPropertyDataTypeEnum.UNIXDATETIMENULLABLE => PropertyDataTypeEnum.UNIXDATETIMENULLABLE,
                _ => throw new InvalidEnumArgumentException(nameof(propertyDataType), (int)propertyDataType, typeof(PropertyDataType))
            };
        }

        /// <summary>
        /// Overload for the shared domain constants; it keeps the same DOUBLE to FLOAT rule as the
        /// other two methods.
        /// </summary>
        public static PropertyDataTypeEnum MapDomainConstantsToDomainEnums(PropertyDataType propertyDataType)
        {
            return propertyDataType switch
            {
                PropertyDataType.BOOL => PropertyDataTypeEnum.BOOL,
                PropertyDataType.BYTE => PropertyDataTypeEnum.BYTE,
                PropertyDataType.INT => PropertyDataTypeEnum.INT,
                PropertyDataType.LONG => PropertyDataTypeEnum.LONG,
                PropertyDataType.SHORT => PropertyDataTypeEnum.SHORT,
                PropertyDataType.UNSIGNEDINT=> PropertyDataTypeEnum.UNSIGNEDINT,
                PropertyDataType.UNSIGNEDLONG => PropertyDataTypeEnum.UNSIGNEDLONG,
                PropertyDataType.UNSIGNEDSHORT => PropertyDataTypeEnum.UNSIGNEDSHORT,
                PropertyDataType.DOUBLE => PropertyDataTypeEnum.FLOAT,
                PropertyDataType.STRING => PropertyDataTypeEnum.STRING,
                PropertyDataType.UNSIGNEDBYTE => PropertyDataTypeEnum.UNSIGNEDBYTE,
                PropertyDataType.SIGNEDBYTE => PropertyDataTypeEnum.SIGNEDBYTE,
                PropertyDataType.UNIXDATETIME => PropertyDataTypeEnum.UNIXDATETIME,
                PropertyDataType.UNIXDATETIMENULLABLE => PropertyDataTypeEnum.UNIXDATETIMENULLABLE,
                _ => throw new InvalidEnumArgumentException(nameof(propertyDataType), (int)propertyDataType, typeof(PropertyDataType)),
            };
        }

        /// <summary>
        /// Same table as MapToDomainEnums, offered as an overload taking the contract enum; keep
        /// both in step when a type is added.
        /// </summary>
        public static PropertyDataTypeEnum MapDomainConstantsToDomainEnums(CustomPropertyDataTypeEnum propertyDataType)
        {
            return propertyDataType switch
            {
                CustomPropertyDataTypeEnum.BOOL => PropertyDataTypeEnum.BOOL,
                CustomPropertyDataTypeEnum.BYTE => PropertyDataTypeEnum.BYTE,
                CustomPropertyDataTypeEnum.INT => PropertyDataTypeEnum.INT,
                CustomPropertyDataTypeEnum.LONG => PropertyDataTypeEnum.LONG,
                CustomPropertyDataTypeEnum.SHORT => PropertyDataTypeEnum.SHORT,
                CustomPropertyDataTypeEnum.UNSIGNEDINT => PropertyDataTypeEnum.UNSIGNEDINT,
                CustomPropertyDataTypeEnum.UNSIGNEDLONG => PropertyDataTypeEnum.UNSIGNEDLONG,
                CustomPropertyDataTypeEnum.UNSIGNEDSHORT => PropertyDataTypeEnum.UNSIGNEDSHORT,
                CustomPropertyDataTypeEnum.STRING => PropertyDataTypeEnum.STRING,
                CustomPropertyDataTypeEnum.DOUBLE => PropertyDataTypeEnum.FLOAT,
                CustomPropertyDataTypeEnum.UNSIGNEDBYTE => PropertyDataTypeEnum.UNSIGNEDBYTE,
                CustomPropertyDataTypeEnum.SIGNEDBYTE => PropertyDataTypeEnum.SIGNEDBYTE,
                CustomPropertyDataTypeEnum.UNIXDATETIME => PropertyDataTypeEnum.UNIXDATETIME,
                CustomPropertyDataTypeEnum.UNIXDATETIMENULLABLE => PropertyDataTypeEnum.UNIXDATETIMENULLABLE,
                _ => throw new InvalidEnumArgumentException(nameof(propertyDataType), (int)propertyDataType, typeof(PropertyDataType)),
            };
        }
        
    }
