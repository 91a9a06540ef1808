/*
 * Converts measurement geometry between the hub's MeasurementGeometryDtoEnum and the
 * spectrometer's SpecularGeometryType through three Map overloads. The two directions treat
 * unknown input differently: DTO to spectrometer falls back to Wildcard, while spectrometer to DTO
 * throws.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.Hub.Util.Mappers;

public static class MeasurementGeometryMapper
{
    public static SpecularGeometryType Map(MeasurementGeometryDtoEnum? measGeometryTypeEnum)
    {
        // A null DTO value yields null instead of Wildcard, so an absent geometry stays
        // distinguishable from an unrecognised one.
        if (measGeometryTypeEnum.HasValue)
        {
            return Map(measGeometryTypeEnum.Value);
        }

        return null;
    }

    public static SpecularGeometryType Map(MeasurementGeometryDtoEnum measGeometryTypeEnum)
    {
        switch(measGeometryTypeEnum)
        {
            // Some names differ between the two sides, for example FortyfiveZero to
            // FourtyFiveZero, Ma5 to Ma5Planar and Transmittance to Transmission.
            case MeasurementGeometryDtoEnum.D8Sce: return SpecularGeometryType.D8Sce;
            case MeasurementGeometryDtoEnum.D8Sci: return SpecularGeometryType.D8Sci;
            case MeasurementGeometryDtoEnum.D8SciSce: return SpecularGeometryType.D8SciSce;
            case MeasurementGeometryDtoEnum.FortyfiveZero: return SpecularGeometryType.FourtyFiveZero;
            case MeasurementGeometryDtoEnum.Ma3Circular: return SpecularGeometryType.Ma3Circular;
            case MeasurementGeometryDtoEnum.Ma4Circular: return SpecularGeometryType.Ma4Circular;
            case MeasurementGeometryDtoEnum.Ma5: return SpecularGeometryType.Ma5Planar;
            case MeasurementGeometryDtoEnum.Ma6: return SpecularGeometryType.Ma6Planar;
            case MeasurementGeometryDtoEnum.Transmittance: return SpecularGeometryType.Transmission;
            // Any DTO value without a case becomes Wildcard rather than an error.
            default: return SpecularGeometryType.Wildcard;
        }
    }

    public static MeasurementGeometryDtoEnum Map(SpecularGeometryType specularGeometryType)
    {
        // SpecularGeometryType is a reference type here, since the nullable overload returns null
        // for it, so its members are compared one by one with == rather than switched on.
        // Wildcard, or any value not listed, reaches the final throw, so a Wildcard produced by
        // the other overload cannot be mapped back.
        if (specularGeometryType == SpecularGeometryType.D8Sce) return MeasurementGeometryDtoEnum.D8Sce;
        else if (specularGeometryType == SpecularGeometryType.D8Sci) return MeasurementGeometryDtoEnum.D8Sci;
        else if (specularGeometryType == SpecularGeometryType.D8SciSce) return MeasurementGeometryDtoEnum.D8SciSce;
        else if (specularGeometryType == SpecularGeometryType.FourtyFiveZero) return MeasurementGeometryDtoEnum.FortyfiveZero;
        else if (specularGeometryType == SpecularGeometryType.Ma3Circular) return MeasurementGeometryDtoEnum.Ma3Circular;
        else if (specularGeometryType == SpecularGeometryType.Ma4Circular) return MeasurementGeometryDtoEnum.Ma4Circular;
        else if (specularGeometryType == SpecularGeometryType.Ma5Planar) return MeasurementGeometryDtoEnum.Ma5;
        else if (specularGeometryType == SpecularGeometryType.Ma6Planar) return MeasurementGeometryDtoEnum.Ma6;
        else if (specularGeometryType == SpecularGeometryType.Transmission) return MeasurementGeometryDtoEnum.Transmittance;
        else throw new Exception($"Unsupported geometry {specularGeometryType.DisplayName}");
    }
}
