/*
 * Represents measurement geometries as fixed instances. Each pairs a display name with the
 * geometry and specular values stored in the database, a default sequence and an angle count. A
 * nested ColorQualityGeometryType registry maps the stored geometry code to a coarser geometry,
 * and GeometryType resolves through it. FromSpecularAndGeometryOrDefault goes the other way, from
 * a stored geometry string and specular code to an instance, and consults the specular code only
 * for plain d/8. Implicit operators link both classes to GeometryType and SpecularGeometryType
 * through extension helpers.
 */
using System.ComponentModel.DataAnnotations.Schema;
using Selratia.Domain.Extensions;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;

// ReSharper disable once InconsistentNaming
[Table("ECSPECULARGEOMETRYTYPE", Schema = ApplicationConstants.DatabaseSchemaName)]
public class ColorQualitySpecularGeometryType
{
    /// <summary>
    /// The constructor is private and the class has no equality override, so comparisons against
    /// these fields rely on reference identity. D8Sci and D8Sce share the database value d/8 and
    /// differ only in specular value.
    /// </summary>
    public static readonly ColorQualitySpecularGeometryType Wildcard = new("*", "N/A", ColorQualitySpecularTypeEnum.Na, 1, 1);
    public static readonly ColorQualitySpecularGeometryType D8Sci = new("d/8 SCI", "d/8", ColorQualitySpecularTypeEnum.SpIn, 1, 1);
    public static readonly ColorQualitySpecularGeometryType D8Sce = new("d/8 SCE", "d/8", ColorQualitySpecularTypeEnum.SpEx, 1, 1);
    public static readonly ColorQualitySpecularGeometryType D8SciSce = new("d/8 SCI/SCE", "d/8 SCI/SCE", ColorQualitySpecularTypeEnum.Na, 1, 2);
    public static readonly ColorQualitySpecularGeometryType FortyFiveZero = new("45/0", "45/0", ColorQualitySpecularTypeEnum.Na, 1, 1);
    public static readonly ColorQualitySpecularGeometryType ZeroZero = new("0/0", "0/0", ColorQualitySpecularTypeEnum.Na, 1, 1);
    public static readonly ColorQualitySpecularGeometryType DZero = new("d/0", "d/0", ColorQualitySpecularGeometryType.ColorQualitySpecularTypeEnum.Na, 1, 1);
    public static readonly ColorQualitySpecularGeometryType Ma3Circular = new("MA3", "MultiAngle 3 Circular", ColorQualitySpecularTypeEnum.Na, 2, 3);
    public static readonly ColorQualitySpecularGeometryType Ma4Circular = new("MA4", "MultiAngle 4 Circular", ColorQualitySpecularTypeEnum.Na, 3, 4);
    public static readonly ColorQualitySpecularGeometryType Ma5Planar = new("MA5", "MultiAngle 5 Planar", ColorQualitySpecularTypeEnum.Na, 3, 5);
    public static readonly ColorQualitySpecularGeometryType Ma6Planar = new("MA6", "MultiAngle 6 Planar", ColorQualitySpecularTypeEnum.Na, 4, 6);
    public static readonly ColorQualitySpecularGeometryType Transmission = new("T", "Transmission", ColorQualitySpecularTypeEnum.Na, 1, 1);
    public static readonly ColorQualitySpecularGeometryType Undefined = new("N/A", "N/A", ColorQualitySpecularTypeEnum.Na, 1, 1);

    private ColorQualitySpecularGeometryType(
        string displayName,
        string geometryTypeDatabaseValue,
        ColorQualitySpecularTypeEnum specularTypeDatabaseValue,
        int defaultSequence,
        int numberOfAngles)
    {
        DisplayName = displayName;
        GeometryTypeDatabaseValue = geometryTypeDatabaseValue;
        SpecularTypeDatabaseValue = specularTypeDatabaseValue;
        DefaultSequence = defaultSequence;
        NumberOfAngles = numberOfAngles;
    }

    /// <summary>
    /// Surfaced only through ToString, and not every name is accepted back by
    /// FromSpecularAndGeometryOrDefault: MA3 or T would throw there.
    /// </summary>
    private string DisplayName { get; }

    public override string ToString() => DisplayName;


    public string GeometryTypeDatabaseValue { get; }
    /// <summary>
    /// Resolved on every read; D8Sci and D8Sce both map to GEOMETRY_D8, and Wildcard and Undefined
    /// both map to NA.
    /// </summary>
    public ColorQualityGeometryType GeometryType => ColorQualityGeometryType.FromCodeOrDefault(GeometryTypeDatabaseValue);


    public ColorQualitySpecularTypeEnum SpecularTypeDatabaseValue { get; }

    public int DefaultSequence { get; }


    public int NumberOfAngles { get; }


    /// <summary>
    /// Each instance registers itself by code during static initialisation. The dictionary field
    /// sits above the instances so it exists before the constructors add to it, and a repeated code
    /// would make Dictionary.Add throw.
    /// </summary>
    public class ColorQualityGeometryType
    {
        private ColorQualityGeometryType(string code, ColorQualitySpecularTypeEnum defaultSpecularType, int numberOfAngles)
        {
            Code = code;
            DefaultSpecularType = defaultSpecularType;
            NumberOfAngles = numberOfAngles;

            dictionary.Add(code, this);
        }

        public string Code { get; }
        public ColorQualitySpecularTypeEnum DefaultSpecularType { get; }
        public int NumberOfAngles { get; }
        private static readonly Dictionary<string, ColorQualityGeometryType> dictionary = new();


        public static ColorQualityGeometryType FromCodeOrDefault(string? code)
        {
            // A null code becomes the empty string, which no instance uses, so null and unknown
            // codes both give NA.
            return dictionary.GetValueOrDefault(code ?? "", NA);
        }

        /// <summary>
        /// These conversions are implicit, so assigning between the types runs the extension
        /// helpers with no cast written.
        /// </summary>
        public static implicit operator ColorQualityGeometryType?(GeometryType? geometryType)
        {
            return geometryType.ToColorQualityGeometryType();
        }

        public static implicit operator GeometryType?(ColorQualityGeometryType? geometryType)
        {
            return geometryType.ToGeometryType();
        }


        public static readonly ColorQualityGeometryType GEOMETRY_D8 = new("d/8", ColorQualitySpecularTypeEnum.Na, 1);
        public static readonly ColorQualityGeometryType GEOMETRY_45_0 = new("45/0", ColorQualitySpecularTypeEnum.Na, 1);
        /// <summary>
        /// Unlike the outer D8SciSce instance, this one records SpIn as its default specular type.
        /// </summary>
        public static readonly ColorQualityGeometryType GEOMETRY_D8_SCI_SCE = new("d/8 SCI/SCE", ColorQualitySpecularTypeEnum.SpIn, 2);
        public static readonly ColorQualityGeometryType GEOMETRY_0_0 = new("0/0", ColorQualitySpecularTypeEnum.Na, 1);
        public static readonly ColorQualityGeometryType GEOMETRY_D0 = new("d/0", ColorQualitySpecularTypeEnum.Na, 1);
        public static readonly ColorQualityGeometryType GEOMETRY_TRANSMISSION = new("Transmission", ColorQualitySpecularTypeEnum.Na, 1);
        public static readonly ColorQualityGeometryType GEOMETRY_MA3_Circular = new("MultiAngle 3 Circular", ColorQualitySpecularTypeEnum.Na, 3);
        public static readonly ColorQualityGeometryType GEOMETRY_MA4_Circular = new("MultiAngle 4 Circular", ColorQualitySpecularTypeEnum.Na, 4);
        public static readonly ColorQualityGeometryType GEOMETRY_MA5_Planar = new("MultiAngle 5 Planar", ColorQualitySpecularTypeEnum.Na, 5);
        public static readonly ColorQualityGeometryType GEOMETRY_MA6_Planar = new("MultiAngle 6 Planar", ColorQualitySpecularTypeEnum.Na, 6);

        public static readonly ColorQualityGeometryType NA = new("N/A", ColorQualitySpecularTypeEnum.Na, 1);
    }

    /// <summary>
    /// Passes the code on, so GEOMETRY_D8 with SpIn gives D8Sci and NA gives Undefined; a null
    /// geometry throws when Code is read.
    /// </summary>
    public static ColorQualitySpecularGeometryType FromSpecularAndGeometryOrDefault(ColorQualityGeometryType geometry,
        ColorQualitySpecularTypeEnum specularTypeEnum)
    {
        return FromSpecularAndGeometryOrDefault(
            geometry.Code,
            (int)specularTypeEnum);
    }

    public static ColorQualitySpecularGeometryType FromSpecularAndGeometryOrDefault(string? geometry,
        int specularTypeEnum)
    {
        // Called only from the d/8 arm, so an out-of-range specular code is ignored for every
        // other geometry string.
        ColorQualitySpecularGeometryType GetSpecularType()
        {
            var colorQualitySpecularTypeEnum = (ColorQualitySpecularTypeEnum)specularTypeEnum;
            // 0 gives Wildcard rather than a d/8 instance, and any code other than 0, 1 or 2
            // throws.
            return colorQualitySpecularTypeEnum switch
            {
                ColorQualitySpecularTypeEnum.Na => Wildcard,
                ColorQualitySpecularTypeEnum.SpIn => D8Sci,
                ColorQualitySpecularTypeEnum.SpEx => D8Sce,
                _ => throw new ArgumentOutOfRangeException(nameof(colorQualitySpecularTypeEnum), colorQualitySpecularTypeEnum, "ColorQualitySpecularTypeEnum"),
            };
        }

        // Accepts the database values plus the d/8 SCI and SCE display names. A null string
        // matches none of the constants and, like any unlisted string, throws instead of returning
        // a default.
        return geometry switch
        {
            "NA" or "N/A" => Undefined,
            "*" or "" => Wildcard,
            "45/0" => FortyFiveZero,
            "d/0" => DZero,
            "0/0" => ZeroZero,
            "MultiAngle 3 Circular" => Ma3Circular,
            "MultiAngle 4 Circular" => Ma4Circular,
            "MultiAngle 5 Planar" => Ma5Planar,
            "MultiAngle 6 Planar" => Ma6Planar,
            "Transmission" => Transmission,
            "d/8 SCE" => D8Sce,
            "d/8 SCI" => D8Sci,
            "d/8 SCI/SCE" => D8SciSce,
            "d/8" => GetSpecularType(),
            _ => throw new ArgumentOutOfRangeException(nameof(geometry), geometry),
        };
    }


    /// <summary>
    /// Same implicit pattern as the nested type, here between this class and SpecularGeometryType.
    /// </summary>
    public static implicit operator ColorQualitySpecularGeometryType?(SpecularGeometryType? specularGeometryType)
    {
        return specularGeometryType.ToColorQualitySpecularGeometryType();
    }

    public static implicit operator SpecularGeometryType?(ColorQualitySpecularGeometryType? specularGeometryType)
    {
        return specularGeometryType.ToSpecularGeometryType();
    }

    /// <summary>
    /// Na is 0 and so is the enum's default value, which makes an unset field read as Na.
    /// </summary>
    public enum ColorQualitySpecularTypeEnum
    {
        Na = 0,
        SpIn = 1,
        SpEx = 2,
    }
}
