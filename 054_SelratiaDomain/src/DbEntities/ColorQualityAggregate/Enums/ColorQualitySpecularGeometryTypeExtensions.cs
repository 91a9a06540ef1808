using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;

public static class ColorQualitySpecularGeometryTypeExtensions
{
    /// <summary>
    /// Comparison is by reference against the fixed instances. D8SciSce, ZeroZero and DZero have no
    /// branch here, so they throw.
    /// </summary>
    public static MeasGeometryTypeEnum ToCompute(this ColorQualitySpecularGeometryType colorQualitySpecularGeometryType)
    {
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.FortyFiveZero) return MeasGeometryTypeEnum.Geo45_0;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.D8Sci) return MeasGeometryTypeEnum.GeoD8SCI;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.D8Sce) return MeasGeometryTypeEnum.GeoD8SCE;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Ma3Circular) return MeasGeometryTypeEnum.GeoMultiAngle3Circ;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Ma4Circular) return MeasGeometryTypeEnum.GeoMultiAngle4Circ;
        // Ma5Planar and Ma6Planar map to the compute values named Circ.
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Ma5Planar) return MeasGeometryTypeEnum.GeoMultiAngle5Circ;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Ma6Planar) return MeasGeometryTypeEnum.GeoMultiAngle6Circ;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Transmission) return MeasGeometryTypeEnum.GeoTransmission;
        // Wildcard and Undefined both collapse to GeoUndefined, so converting back cannot tell
        // them apart.
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Wildcard) return MeasGeometryTypeEnum.GeoUndefined;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Undefined) return MeasGeometryTypeEnum.GeoUndefined;
        throw new ArgumentOutOfRangeException(nameof(colorQualitySpecularGeometryType), colorQualitySpecularGeometryType, "Unknown value");
    }
}
