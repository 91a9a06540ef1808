/*
 * Translates specular geometry values between three forms: the SpecularGeometryType used on the
 * spectrometer side, the ColorQualitySpecularGeometryType stored with color quality data, and the
 * GeometryTypeDtoEnum used in service DTOs. Conversions from SpecularGeometryType switch on its
 * GetTypeEnum() value. Conversions back compare against its static instances. The DTO pair covers
 * only six geometries, so the other values can reach the stored type but not a DTO. A value with
 * no mapping ends in an exception rather than a fallback.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Services.Concerns.Abstractions.DTOs;

namespace Selratia.Domain.Extensions
{
    public static class SpecularGeometryTypeExtension
    {
        /// <summary>
        /// Maps each geometry through its enum value to the stored member of the same name. D8
        /// throws a plain Exception, so a D8 measurement cannot be converted to the stored type
        /// here. Values outside the listed enum members throw ArgumentOutOfRangeException.
        /// </summary>
        public static ColorQualitySpecularGeometryType ToColorQualitySpecularGeometryType(this SpecularGeometryType specularGeometryType)
        {
            return specularGeometryType.GetTypeEnum() switch
            {
                SpecularGeometryTypeEnum.Wildcard => ColorQualitySpecularGeometryType.Wildcard,
                SpecularGeometryTypeEnum.D8Sci => ColorQualitySpecularGeometryType.D8Sci,
                SpecularGeometryTypeEnum.D8Sce => ColorQualitySpecularGeometryType.D8Sce,
                SpecularGeometryTypeEnum.D8 => throw new Exception("D8 not supported"),
                SpecularGeometryTypeEnum.D8SciSce => ColorQualitySpecularGeometryType.D8SciSce,
                SpecularGeometryTypeEnum.FortyFiveZero => ColorQualitySpecularGeometryType.FortyFiveZero,
                SpecularGeometryTypeEnum.ZeroZero => ColorQualitySpecularGeometryType.ZeroZero,
                SpecularGeometryTypeEnum.DZero => ColorQualitySpecularGeometryType.DZero,
                SpecularGeometryTypeEnum.Ma3Circular => ColorQualitySpecularGeometryType.Ma3Circular,
                SpecularGeometryTypeEnum.Ma4Circular => ColorQualitySpecularGeometryType.Ma4Circular,
                SpecularGeometryTypeEnum.Ma5Planar => ColorQualitySpecularGeometryType.Ma5Planar,
                SpecularGeometryTypeEnum.Ma6Planar => ColorQualitySpecularGeometryType.Ma6Planar,
                SpecularGeometryTypeEnum.Transmission => ColorQualitySpecularGeometryType.Transmission,
                _ => throw new ArgumentOutOfRangeException(nameof(ColorQualitySpecularGeometryType))
            };
        }
        
        /// <summary>
        /// Reverses the stored mapping by testing each member with == in turn, and the first match
        /// returns. FortyFiveZero becomes SpecularGeometryType.FourtyFiveZero. No branch yields D8,
        /// and an unmatched value throws with its ToString() text as the message.
        /// </summary>
        public static SpecularGeometryType ToSpecularGeometryType(this ColorQualitySpecularGeometryType specularGeometryType)
        {
            if (specularGeometryType == ColorQualitySpecularGeometryType.Wildcard) return SpecularGeometryType.Wildcard;
            if (specularGeometryType == ColorQualitySpecularGeometryType.D8Sci) return SpecularGeometryType.D8Sci;
            if (specularGeometryType == ColorQualitySpecularGeometryType.D8Sce) return SpecularGeometryType.D8Sce;
            if (specularGeometryType == ColorQualitySpecularGeometryType.D8SciSce) return SpecularGeometryType.D8SciSce;
            if (specularGeometryType == ColorQualitySpecularGeometryType.FortyFiveZero) return SpecularGeometryType.FourtyFiveZero;
            if (specularGeometryType == ColorQualitySpecularGeometryType.ZeroZero) return SpecularGeometryType.ZeroZero;
            if (specularGeometryType == ColorQualitySpecularGeometryType.DZero) return SpecularGeometryType.DZero;
            if (specularGeometryType == ColorQualitySpecularGeometryType.Ma3Circular) return SpecularGeometryType.Ma3Circular;
            if (specularGeometryType == ColorQualitySpecularGeometryType.Ma4Circular) return SpecularGeometryType.Ma4Circular;
            if (specularGeometryType == ColorQualitySpecularGeometryType.Ma5Planar) return SpecularGeometryType.Ma5Planar;
            if (specularGeometryType == ColorQualitySpecularGeometryType.Ma6Planar) return SpecularGeometryType.Ma6Planar;
            if (specularGeometryType == ColorQualitySpecularGeometryType.Transmission) return SpecularGeometryType.Transmission;
            
            throw new ArgumentOutOfRangeException(nameof(specularGeometryType), specularGeometryType.ToString());
        }
        
        /// <summary>
        /// Only Wildcard, FortyFiveZero, D8Sci, D8Sce, D8SciSce and Transmission have DTO
        /// equivalents, with Wildcard becoming Undefined and Transmission becoming Transmittance.
        /// The seven other listed geometries throw NotImplementedException, and anything else
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public static GeometryTypeDtoEnum ToGeometryTypeDtoEnum(this SpecularGeometryType specularGeometryType)
        {
            SpecularGeometryTypeEnum specularGeometryTypeEnum = specularGeometryType.GetTypeEnum();
            return specularGeometryTypeEnum switch
            {
                SpecularGeometryTypeEnum.Wildcard => GeometryTypeDtoEnum.Undefined,
                SpecularGeometryTypeEnum.FortyFiveZero => GeometryTypeDtoEnum.FortyFiveZero,
                SpecularGeometryTypeEnum.D8Sci => GeometryTypeDtoEnum.D8Sci,
                SpecularGeometryTypeEnum.D8Sce => GeometryTypeDtoEnum.D8Sce,
                SpecularGeometryTypeEnum.D8SciSce => GeometryTypeDtoEnum.D8SciSce,
                SpecularGeometryTypeEnum.Transmission => GeometryTypeDtoEnum.Transmittance,
                SpecularGeometryTypeEnum.D8 => throw new NotImplementedException(),
                SpecularGeometryTypeEnum.ZeroZero => throw new NotImplementedException(),
                SpecularGeometryTypeEnum.DZero => throw new NotImplementedException(),
                SpecularGeometryTypeEnum.Ma3Circular => throw new NotImplementedException(),
                SpecularGeometryTypeEnum.Ma4Circular => throw new NotImplementedException(),
                SpecularGeometryTypeEnum.Ma5Planar => throw new NotImplementedException(),
                SpecularGeometryTypeEnum.Ma6Planar => throw new NotImplementedException(),
                _ => throw new ArgumentOutOfRangeException(nameof(specularGeometryTypeEnum), "GeometryTypeDtoEnum")
            };
        }
        
        /// <summary>
        /// Reverses the six DTO mappings, so Undefined comes back as Wildcard and Transmittance as
        /// Transmission. For example, Wildcard goes to Undefined and back to Wildcard. A null
        /// argument matches no constant arm and falls to the discard, which throws.
        /// </summary>
        public static SpecularGeometryType ToSpecularGeometryType(this GeometryTypeDtoEnum? geometryTypeDtoEnum)
        {
            return geometryTypeDtoEnum switch
            {
                GeometryTypeDtoEnum.Undefined => SpecularGeometryType.Wildcard,
                GeometryTypeDtoEnum.FortyFiveZero => SpecularGeometryType.FourtyFiveZero,
                GeometryTypeDtoEnum.D8Sci => SpecularGeometryType.D8Sci,
                GeometryTypeDtoEnum.D8Sce => SpecularGeometryType.D8Sce,
                GeometryTypeDtoEnum.D8SciSce => SpecularGeometryType.D8SciSce,
                GeometryTypeDtoEnum.Transmittance => SpecularGeometryType.Transmission,
                _ => throw new ArgumentOutOfRangeException(nameof(geometryTypeDtoEnum), geometryTypeDtoEnum, null)
            };
        }
    }
}
