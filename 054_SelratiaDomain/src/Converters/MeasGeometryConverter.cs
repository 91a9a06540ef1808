using Selratia.Compute.Abstractions.Enums;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using System;

namespace Selratia.Domain.Converters
{
    /// <summary>
    /// Maps geometry values between the spectrometer, Compute and ColorHub types.
    /// </summary>
    public static class MeasGeometryConverter
    {
        public static MeasGeometryTypeEnum GetMeasGeometry(SpecularGeometryType specularGeometryType)
        {
            // Compares instances, not a switch, because SpecularGeometryType is not an enum here.
            if (specularGeometryType == SpecularGeometryType.D8Sce)
                return MeasGeometryTypeEnum.D8Sce;

            else if (specularGeometryType == SpecularGeometryType.D8Sci ||
                     specularGeometryType == SpecularGeometryType.D8SciSce ||
                     specularGeometryType == SpecularGeometryType.D8)
                return MeasGeometryTypeEnum.D8Sci;

            else if (specularGeometryType == SpecularGeometryType.FourtyFiveZero)
                return MeasGeometryTypeEnum.FourtyFiveZero;

            else if (specularGeometryType == SpecularGeometryType.Ma3Circular)
                return MeasGeometryTypeEnum.Ma3Circular;

            else if (specularGeometryType == SpecularGeometryType.Ma4Circular)
                return MeasGeometryTypeEnum.Ma4Circular;

            else if (specularGeometryType == SpecularGeometryType.Ma5Planar)
                return MeasGeometryTypeEnum.Ma5Planar;

            else if (specularGeometryType == SpecularGeometryType.Ma6Planar)
                return MeasGeometryTypeEnum.Ma6Planar;

            else if (specularGeometryType == SpecularGeometryType.Transmission)
                return MeasGeometryTypeEnum.Transmission;

            // Wildcard and any other type throw here, although the reverse mapping produces
            // Wildcard from GeometryWildcard.
            throw new Exception("Unsupported geometry " + specularGeometryType.DisplayName);
        }

        /// <summary>
        /// Each listed value maps to exactly one type; anything else throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static SpecularGeometryType GetSpecularGeometryType(MeasGeometryTypeEnum measGeometryTypeEnum)
        {
            return measGeometryTypeEnum switch
            {
                MeasGeometryTypeEnum.FourtyFiveZero => SpecularGeometryType.FourtyFiveZero,
                MeasGeometryTypeEnum.D8Sci => SpecularGeometryType.D8Sci,
                MeasGeometryTypeEnum.D8Sce => SpecularGeometryType.D8Sce,
                MeasGeometryTypeEnum.Ma3Circular => SpecularGeometryType.Ma3Circular,
                MeasGeometryTypeEnum.Ma4Circular => SpecularGeometryType.Ma4Circular,
                MeasGeometryTypeEnum.Ma5Planar => SpecularGeometryType.Ma5Planar,
                MeasGeometryTypeEnum.Ma6Planar => SpecularGeometryType.Ma6Planar,
                MeasGeometryTypeEnum.Transmission => SpecularGeometryType.Transmission,
                MeasGeometryTypeEnum.GeometryWildcard => SpecularGeometryType.Wildcard,
                _ => throw new ArgumentOutOfRangeException(nameof(measGeometryTypeEnum),
                    measGeometryTypeEnum, null)
            };
        }

        /// <summary>
        /// Gets the MeasGeometry (Compute) from a MeasurementGeometryDtoEnum (ColorHub)
        /// </summary>
        public static MeasGeometryTypeEnum GetMeasGeometryFromColorHubMeasurementGeometry(MeasurementGeometryDtoEnum measurementGeometry)
            => measurementGeometry switch
            {
                MeasurementGeometryDtoEnum.MeasurementGeometry45_0 => MeasGeometryTypeEnum.FourtyFiveZero,
                MeasurementGeometryDtoEnum.MeasurementGeometryD8Sci => MeasGeometryTypeEnum.D8Sci,
                MeasurementGeometryDtoEnum.MeasurementGeometryD8Sce => MeasGeometryTypeEnum.D8Sce,
                MeasurementGeometryDtoEnum.MeasurementGeometryMa3Circular => MeasGeometryTypeEnum.Ma3Circular,
                MeasurementGeometryDtoEnum.MeasurementGeometryMa4Circular => MeasGeometryTypeEnum.Ma4Circular,
                MeasurementGeometryDtoEnum.MeasurementGeometryMa5Planar => MeasGeometryTypeEnum.Ma5Planar,
                MeasurementGeometryDtoEnum.MeasurementGeometryMa6Planar => MeasGeometryTypeEnum.Ma6Planar,
                MeasurementGeometryDtoEnum.MeasurementGeometryTransmission => MeasGeometryTypeEnum.Transmission,
                MeasurementGeometryDtoEnum.MeasurementGeometryD8 => MeasGeometryTypeEnum.D8Sci,
                _ => throw new Exception($"Unsupported geometry {measurementGeometry}")
            };
    }
}
