/*
 * Converts between the spectrometer's SpecularType (Wildcard, SPIN, SPEX) and the
 * ColorQualitySpecularTypeEnum nested in ColorQualitySpecularGeometryType (Na, SpIn, SpEx),
 * treating Wildcard and Na as equivalent. Inputs from the stored side throw on unknown values. The
 * reverse direction sends every unmatched value to Na.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Extensions
{
    public static class SpecularTypeExtension
    {
        /// <summary>
        /// Values cast from numbers outside Na, SpIn and SpEx throw ArgumentOutOfRangeException.
        /// </summary>
        public static SpecularType ToSpecularType(this ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum specularType)
        {
            return specularType switch
            {
                ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.Na => SpecularType.Wildcard,
                ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.SpIn => SpecularType.SPIN,
                ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.SpEx => SpecularType.SPEX,
                _ => throw new ArgumentOutOfRangeException(nameof(specularType), specularType, null)
            };
        }
        
        public static ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum ToColorQualitySpecularTypeEnum(this SpecularTypeEnum specularTypeEnum)
        {
            // Goes through SpecularType.FromEnum and then the SpecularType overload below, so both
            // input kinds share one set of mapping rules.
            var specularType = SpecularType.FromEnum(specularTypeEnum);
            return specularType.ToColorQualitySpecularTypeEnum();
        }
        
        public static ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum ToColorQualitySpecularTypeEnum(this SpecularType specularType)
        {
            // Anything other than SPIN or SPEX, Wildcard included, falls through to Na.
            if (specularType == SpecularType.SPIN) return ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.SpIn;
            if (specularType == SpecularType.SPEX) return ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.SpEx;
            
            return ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.Na;
        }
        
        public static SpecularType ToSpecularType(this ColorQualitySpecularGeometryType colorQualitySpecularGeometryType)
        {
            // A null geometry type yields a null database value through ?., and the nullable
            // overload turns that null into Wildcard.
            return (colorQualitySpecularGeometryType?.SpecularTypeDatabaseValue).ToSpecularType();
        }
        
        public static SpecularType ToSpecularType(this ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum? colorQualitySpecularTypeEnum)
        {
            // Null and Na both give Wildcard. Only values outside the enum's members throw.
            return colorQualitySpecularTypeEnum switch
            {
                null => SpecularType.Wildcard,
                ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.Na => SpecularType.Wildcard,
                ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.SpIn => SpecularType.SPIN,
                ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.SpEx => SpecularType.SPEX,
                _ => throw new ArgumentOutOfRangeException(nameof(colorQualitySpecularTypeEnum), colorQualitySpecularTypeEnum,
                    nameof(ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum))
            };
        }
    }
}
