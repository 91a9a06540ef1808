/*
 * Maps between the spectrometer GeometryType and the domain ColorQualityGeometryType by matching
 * their Code strings.
 */
using static Selratia.Domain.DbEntities.ColorQualityAggregate.Enums.ColorQualitySpecularGeometryType;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.Extensions;

public static class GeometryTypeExtension
{
    public static ColorQualityGeometryType ToColorQualityGeometryType(this GeometryType geometryType)
    {
        // A null input becomes an empty code before the lookup.
        var g = geometryType?.Code ?? "";
        return ColorQualityGeometryType.FromCodeOrDefault(g);
    }

    public static GeometryType ToGeometryType(this ColorQualityGeometryType geometryType)
    {
        var g = geometryType?.Code ?? "";
        return GeometryType.GetGeometryType(g);
    }
}
