/*
 * Converts GeometryEnum values to display strings, back again, and on to SpecularGeometryType,
 * each by an explicit switch over the same eight members. A GeometryEnum member added later must
 * be added to all three switches, or it throws ArgumentOutOfRangeException.
 */
using Selratia.Spectrometer.Abstractions.Constants;


namespace Selratia.Services.Concerns.Abstractions.DTOs.Recipe;

public static class GeometryEnumExtensions
{   
    /// <summary>
    /// Returns the display text; GetGeometry is its exact inverse, e.g. FortyfiveZero gives "45/0"
    /// and "45/0" gives FortyfiveZero.
    /// </summary>
    public static string GetDescription(this GeometryEnum geometry)
    {
        return geometry switch
        {
            GeometryEnum.FortyfiveZero => "45/0",
            GeometryEnum.D8Sci => "D8 Sci",
            GeometryEnum.D8Sce => "D8 Sce",
            GeometryEnum.Ma3Circular => "MA3 Circular",
            GeometryEnum.Ma4Circular => "MA4 Circular",
            GeometryEnum.Ma5 => "MA5",
            GeometryEnum.Ma6 => "MA6",
            GeometryEnum.Transmittance => "Transmittance",
            _ => throw new ArgumentOutOfRangeException(nameof(geometry), geometry, null) // Handle unexpected enum value
        };
    }

    /// <summary>
    /// This is a plain static method, not an extension. Matching is exact and case-sensitive, so
    /// "d8 sci", "45/0 " or null fall to the discard arm and throw.
    /// </summary>
    public static GeometryEnum GetGeometry(string geometry)
    {
        return geometry switch
        {
            "45/0" => GeometryEnum.FortyfiveZero,
            "D8 Sci" => GeometryEnum.D8Sci,
            "D8 Sce" => GeometryEnum.D8Sce,
            "MA3 Circular" => GeometryEnum.Ma3Circular,
            "MA4 Circular" => GeometryEnum.Ma4Circular,
            "MA5" => GeometryEnum.Ma5,
            "MA6" => GeometryEnum.Ma6,
            "Transmittance" => GeometryEnum.Transmittance,
            _ => throw new ArgumentOutOfRangeException(nameof(geometry), geometry, null) // Handle unexpected enum value
        };
    }
    
    /// <summary>
    /// Also a plain static method. Most names carry over directly, but Ma5 and Ma6 map to the
    /// planar variants and Transmittance maps to Transmission. On failure the exception message is
    /// the enum's ToString text.
    /// </summary>
    public static SpecularGeometryType ToSpecularGeometryType(GeometryEnum inkGeometry)
    {
        return inkGeometry switch
        {
            GeometryEnum.FortyfiveZero => SpecularGeometryType.FourtyFiveZero,
            GeometryEnum.D8Sci => SpecularGeometryType.D8Sci,
            GeometryEnum.D8Sce => SpecularGeometryType.D8Sce,
            GeometryEnum.Ma3Circular => SpecularGeometryType.Ma3Circular,
            GeometryEnum.Ma4Circular => SpecularGeometryType.Ma4Circular,
            GeometryEnum.Ma5 => SpecularGeometryType.Ma5Planar,
            GeometryEnum.Ma6 => SpecularGeometryType.Ma6Planar,
            GeometryEnum.Transmittance => SpecularGeometryType.Transmission,
            _ => throw new ArgumentOutOfRangeException(nameof(inkGeometry), inkGeometry, inkGeometry.ToString())
        };
    }
}
