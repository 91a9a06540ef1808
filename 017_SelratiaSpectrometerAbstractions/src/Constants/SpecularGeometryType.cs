/*
 * Pairs a measurement geometry with a specular type to form a fixed set of singleton values. The
 * private constructor registers each value twice: once under its code string and once under its
 * enum member. Lookups by code, by geometry plus specular type, or by enum go through those two
 * dictionaries and fall back to Wildcard when nothing matches. CanAccept then decides whether one
 * value may stand where another is required, with special rules for the D8 family.
 */
using System;
using System.Collections.Generic;
using Selratia.Framework.Architecture;

namespace Selratia.Spectrometer.Abstractions.Constants;

/// <summary>
/// Dropdown für SpecularGeometryType.
/// </summary>
public enum SpecularGeometryTypeEnum
{
    Wildcard = 0,
    D8Sci = 1,
    D8Sce = 2,
    D8 = 3,
    D8SciSce = 4,
    FortyFiveZero = 5,
    ZeroZero = 6,
    DZero = 7,
    Ma3Circular = 8,
    Ma4Circular = 9,
    Ma5Planar = 10,
    Ma6Planar = 11,
    Transmission = 12,
    /// <summary>
    /// No instance is created for Unknown through D80_0_D80_10, so FromEnumOrDefault maps these
    /// enum values to Wildcard.
    /// </summary>
    Unknown = 13, NA = 14, D80_0 = 15, D80_10 = 16, D80_20 = 17, D45_0 = 18, D80_0_D80_10 = 19,
}

/// <summary>
/// Definiert Messtypen für Schnittstellenvalidierung.
/// </summary>
public class SpecularGeometryType
{
    /// <summary>
    /// Both dictionaries must be declared above the instances. Static fields initialise in text
    /// order, and each constructor adds to them, so a later declaration would leave them null
    /// during those calls.
    /// </summary>
    private static readonly Dictionary<string, SpecularGeometryType> Dictionary = new();
    private static readonly Dictionary<SpecularGeometryTypeEnum, SpecularGeometryType> EnumDictionary = new();
    
    /// <summary>
    /// Default() returns this value, and CanAccept lets it accept any incoming value.
    /// </summary>
    public static readonly SpecularGeometryType Wildcard =
        new(SpecularGeometryTypeEnum.Wildcard, GeometryType.Wildcard, SpecularType.Wildcard);
    
    /// <summary>
    /// The three D8 values share one geometry and differ only in specular type, so their codes
    /// differ only by suffix: the geometry code plus ";SPIN", ";SPEX" or ";NA".
    /// </summary>
    public static readonly SpecularGeometryType D8Sci = 
        new (SpecularGeometryTypeEnum.D8Sci, GeometryType.GEOMETRY_D8, SpecularType.SPIN);

    public static readonly SpecularGeometryType D8Sce =
        new(SpecularGeometryTypeEnum.D8Sce, GeometryType.GEOMETRY_D8, SpecularType.SPEX);

    public static readonly SpecularGeometryType D8 =
        new(SpecularGeometryTypeEnum.D8, GeometryType.GEOMETRY_D8, SpecularType.Wildcard);

    public static readonly SpecularGeometryType D8SciSce =
        new(SpecularGeometryTypeEnum.D8SciSce, GeometryType.GEOMETRY_D8_SCI_SCE, SpecularType.Wildcard);

    /// <summary>
    /// For every non-D8 geometry the specular type is left out of the code, so each of these keys
    /// is just the geometry code.
    /// </summary>
    public static readonly SpecularGeometryType FourtyFiveZero =
        new(SpecularGeometryTypeEnum.FortyFiveZero, GeometryType.GEOMETRY_45_0, SpecularType.Wildcard);

    public static readonly SpecularGeometryType ZeroZero =
        new(SpecularGeometryTypeEnum.ZeroZero, GeometryType.GEOMETRY_0_0, SpecularType.Wildcard);

    public static readonly SpecularGeometryType DZero =
        new(SpecularGeometryTypeEnum.DZero, GeometryType.GEOMETRY_D0, SpecularType.Wildcard);

    public static readonly SpecularGeometryType Ma3Circular =
        new(SpecularGeometryTypeEnum.Ma3Circular, GeometryType.GEOMETRY_MA3_Circular, SpecularType.Wildcard);

    public static readonly SpecularGeometryType Ma4Circular =
        new(SpecularGeometryTypeEnum.Ma4Circular, GeometryType.GEOMETRY_MA4_Circular, SpecularType.Wildcard);

    public static readonly SpecularGeometryType Ma5Planar =
        new(SpecularGeometryTypeEnum.Ma5Planar, GeometryType.GEOMETRY_MA5_Planar, SpecularType.Wildcard);

    public static readonly SpecularGeometryType Ma6Planar =
        new(SpecularGeometryTypeEnum.Ma6Planar, GeometryType.GEOMETRY_MA6_Planar, SpecularType.Wildcard);

    public static readonly SpecularGeometryType Transmission =
        new(SpecularGeometryTypeEnum.Transmission, GeometryType.GEOMETRY_TRANSMISSION, SpecularType.Wildcard);
    
    /// <summary>
    /// Gibt die Enum des Typs zurück.
    /// </summary>
    /// <returns>Die Typ-Enum.</returns>
    public SpecularGeometryTypeEnum GetTypeEnum()
    {
        return TypeEnum;
    }
    
    /// <summary>
    /// Gibt den Geometrie-Typen zurück.
    /// </summary>
    /// <returns>Der Geometrie-Typ.</returns>
    public GeometryType GetGeometryType()
    {
        return GeometryType;
    }
    
    /// <summary>
    /// Gibt den Spiegel-Typen zurück.
    /// </summary>
    /// <returns>Der Spiegel-Typ.</returns>
    public SpecularType GetSpecularType()
    {
        return SpecularType;
    }

    public string DisplayName
    {
        get
        {
            if (this == Wildcard)
            {
                return "*";
            }
            
            // Only D8Sci and D8Sce carry a non-wildcard specular type, so only they get the
            // bracketed suffix holding the specular display name.
            if (SpecularType == SpecularType.Wildcard)
            {
                return GeometryType.Code;
            }
            else
            {
                return GeometryType.Code + " (" + SpecularType.DisplayName + ")";
            }
        }
    }

    /// <summary>
    /// This is the same string that serves as the dictionary key and that FromCodeOrDefault
    /// expects.
    /// </summary>
    public string Code => GetCode(this);
    
    /// <summary>
    /// The property shares its type's name; in expressions such as GeometryType.GEOMETRY_D8, C#
    /// still reaches the type's static members.
    /// </summary>
    private GeometryType GeometryType { get; }
    
    private SpecularType SpecularType { get; }
    
    private SpecularGeometryTypeEnum TypeEnum { get; }

    private SpecularGeometryType(SpecularGeometryTypeEnum typeEnum, GeometryType geometryType, SpecularType specularType)
    {
        TypeEnum = typeEnum;
        GeometryType = geometryType;
        SpecularType = specularType;

        // Dictionary.Add throws on a duplicate key, so two instances with the same code or enum
        // would make the type's static initialisation fail.
        Dictionary.Add(GetCode(this), this);
        EnumDictionary.Add(typeEnum, this);
    }

    public override string ToString()
    {
        return DisplayName;
    }
    
    /// <summary>
    /// Liefert die Geometrie aufgrund des Spiegeltyps und des Geometrietyps zurück
    /// </summary>
    /// <param name="geometryType">geoemtryType</param>
    /// <param name="specularType">specularType</param>
    /// <returns>result</returns>
    public static SpecularGeometryType FromSpecularAndGeometryOrDefault(GeometryType geometryType, SpecularType specularType)
    {
        // Any pair works through the code. For example, GEOMETRY_45_0 with SPIN yields
        // FourtyFiveZero, because the specular type is dropped outside D8. A D8 geometry with a
        // null specular type throws from the argument check in GetCode.
        return FromCodeOrDefault(GetCode(geometryType, specularType));
    }

    /// <summary>
    ///     Gibt SpecularGeometryType aus der Klasse zurück.
    /// </summary>
    public static SpecularGeometryType FromCodeOrDefault(string code)
    {
        // Null, empty and unknown codes all give Wildcard, never null.
        if (string.IsNullOrEmpty(code))
            return Default();

        return Dictionary.GetValueOrDefault(code, Default());
    }
    
    /// <summary>
    ///     Gibt SpecularGeometryType aus der Klasse zurück.
    /// </summary>
    public static SpecularGeometryType FromEnumOrDefault(SpecularGeometryTypeEnum? typeEnum)
    {
        if (typeEnum == null)
            return Default();

        return EnumDictionary.GetValueOrDefault(typeEnum.Value, Default());
    }

    /// <summary>
    ///     Gibt SpecularGeometryType als Default zurück.
    /// </summary>
    /// <returns>Der Default SpecularGeometryType.</returns>
    public static SpecularGeometryType Default()
    {
        return Wildcard;
    }

    private static string GetCode(SpecularGeometryType specularGeometryType)
    {
        return GetCode(specularGeometryType.GeometryType, specularGeometryType.SpecularType);
    }

    private static string GetCode(GeometryType geometryType, SpecularType specularType)
    {
        // geometryType must be non-null for every geometry; specularType is checked and used only
        // when the geometry is D8.
        Check.ArgumentNullCheck(geometryType, nameof(geometryType), nameof(GetCode));

        if (geometryType == GeometryType.GEOMETRY_D8)
        {
            Check.ArgumentNullCheck(specularType, nameof(specularType), nameof(GetCode));

            return geometryType.Code + ";" + specularType.SpecularTypeCode;
        }

        return geometryType.Code;
    }

    /// <summary>
    ///     Gibt alle existierenden SpecularGeometryType-Instanzen als Collection zurück.
    /// </summary>
    public static IReadOnlyCollection<SpecularGeometryType> AllTypes()
    {
        // Returns the code dictionary's value collection, which holds one entry for each instance
        // created above.
        return Dictionary.Values;
    }

    /// <summary>
    /// Checks if this SpecularGeometryType can accept incoming SpecularGeometryType.
    /// Specular Types have to match too. 
    /// If this is Wildcard it can accept any incoming.
    /// </summary>
    /// <param name="incomingSpecularGeometryType">incomingSpecularGeometryType</param>
    /// <returns>result</returns>
    public bool CanAccept(SpecularGeometryType incomingSpecularGeometryType)
    {
        // The checks run in order and the first match decides. incomingSpecularGeometryType is
        // dereferenced past this point, so it must be non-null unless this is Wildcard.
        if (this == Wildcard)
        {
            return true;
        }

        // D8-SCI-SCE is a very special one, it can only accept D8-SCI-SCE type.
        if (GeometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
        {
            if (incomingSpecularGeometryType.GeometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
            {
                return true;
            }
            return false;
        }

        // D8 accepts an incoming D8-SCI-SCE.
        if (GeometryType == GeometryType.GEOMETRY_D8 
            && incomingSpecularGeometryType.GeometryType == GeometryType.GEOMETRY_D8_SCI_SCE)
        {
            return true;
        }

        // Example: D8Sce accepts D8Sce and D8SciSce but refuses D8Sci, and also refuses D8, whose
        // specular type is Wildcard. D8 accepts all three D8 values.
        if (GeometryType == GeometryType.GEOMETRY_D8 
            && incomingSpecularGeometryType.GeometryType == GeometryType.GEOMETRY_D8)
        {
            // If geometry type of both is D8, the specular types have to match unless this one is a wildcard.
            if (SpecularType != SpecularType.Wildcard 
                && SpecularType != incomingSpecularGeometryType.SpecularType)
            {
                return false;
            }

            return true;
        }

        if (GeometryType == GeometryType.Wildcard)
        {
            // Wildcard accepts all.
            return true;
        }

        // Every remaining geometry pairing is decided by GeometryType.IsCompatibleTo; specular
        // types play no part here.
        return GeometryType.IsCompatibleTo(incomingSpecularGeometryType.GeometryType);
    }
}
