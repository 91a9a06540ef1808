/*
 * Maps a geometry instance to the compute-layer MeasGeometryTypeEnum by comparing references
 * against the static instances. This works because the private constructor allows no other
 * instances.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate.Enums;

public static class ColorQualitySpecularGeometryTypeExtensions
{
    public static MeasGeometryTypeEnum ToCompute(this ColorQualitySpecularGeometryType colorQualitySpecularGeometryType)
    {
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.FortyFiveZero) return MeasGeometryTypeEnum.FortyfiveZero;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.D8Sci) return MeasGeometryTypeEnum.D8Sci;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.D8Sce) return MeasGeometryTypeEnum.D8Sce;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Ma3Circular) return MeasGeometryTypeEnum.Ma3Circular;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Ma4Circular) return MeasGeometryTypeEnum.Ma4Circular;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Ma5Planar) return MeasGeometryTypeEnum.Ma5;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Ma6Planar) return MeasGeometryTypeEnum.Ma6;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Transmission) return MeasGeometryTypeEnum.Transmittance;
        // Wildcard and Undefined both become Undefined, so this mapping cannot be reversed for
        // those two.
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Wildcard) return MeasGeometryTypeEnum.Undefined;
        if (colorQualitySpecularGeometryType == ColorQualitySpecularGeometryType.Undefined) return MeasGeometryTypeEnum.Undefined;
        // D8SciSce, ZeroZero, DZero and a null argument reach this throw, since none of them
        // equals a listed instance.
        throw new ArgumentOutOfRangeException(nameof(colorQualitySpecularGeometryType), colorQualitySpecularGeometryType, "Unknown value");
    }
}
