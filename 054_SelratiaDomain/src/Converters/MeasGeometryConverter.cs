/*
 * Translates measurement geometry values between three enumerations: the spectrometer's
 * SpecularGeometryType, the compute-side MeasGeometryTypeEnum and the ColorHub
 * MeasurementGeometryDtoEnum. Each method is a stateless one-way lookup, and the caller picks the
 * direction. The mappings are not inverses of each other: combined or generic geometries such as
 * D8SciSce and D8 collapse onto D8Sci in the compute enum, and converting back gives only plain
 * D8Sci. Input that a method does not map throws instead of falling back to a default, so callers
 * must handle or avoid unsupported geometries.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using System;

namespace Selratia.Domain.Converters
{
    public static class MeasGeometryConverter
    {
        /// <summary>
        /// Compares the input with == against each known value in turn, and the first match wins.
        /// D8Sci, D8SciSce and D8 all land on D8Sci, so the SCE component of a combined geometry is
        /// dropped. For example, D8SciSce gives D8Sci, while D8Sce alone keeps D8Sce. The planar
        /// Ma5 and Ma6 values lose their "Planar" suffix in the compute enum.
        /// </summary>
        public static MeasGeometryTypeEnum GetMeasGeometry(SpecularGeometryType specularGeometryType)
        {
            if (specularGeometryType == SpecularGeometryType.D8Sce)
                return MeasGeometryTypeEnum.D8Sce;

            else if (specularGeometryType == SpecularGeometryType.D8Sci ||
                     specularGeometryType == SpecularGeometryType.D8SciSce ||
                     specularGeometryType == SpecularGeometryType.D8)
                return MeasGeometryTypeEnum.D8Sci;

            else if (specularGeometryType == SpecularGeometryType.FourtyFiveZero)
                return MeasGeometryTypeEnum.FortyfiveZero;

            else if (specularGeometryType == SpecularGeometryType.Ma3Circular)
                return MeasGeometryTypeEnum.Ma3Circular;

            else if (specularGeometryType == SpecularGeometryType.Ma4Circular)
                return MeasGeometryTypeEnum.Ma4Circular;

            else if (specularGeometryType == SpecularGeometryType.Ma5Planar)
                return MeasGeometryTypeEnum.Ma5;

            else if (specularGeometryType == SpecularGeometryType.Ma6Planar)
                return MeasGeometryTypeEnum.Ma6;

            else if (specularGeometryType == SpecularGeometryType.Transmission)
                return MeasGeometryTypeEnum.Transmittance;

            // Wildcard and any other type throw here, although the reverse mapping produces
            // Wildcard from Undefined.
            throw new Exception("Unsupported geometry " + specularGeometryType.DisplayName);
        }

        /// <summary>
        /// Maps each compute geometry to exactly one spectrometer value. A round trip is therefore
        /// lossy: GetMeasGeometry(D8SciSce) gives D8Sci, and passing that back here gives D8Sci,
        /// not D8SciSce. Undefined becomes Wildcard.
        /// </summary>
        public static SpecularGeometryType GetSpecularGeometryType(MeasGeometryTypeEnum measGeometryTypeEnum)
        {
            // The discard arm also catches integer values cast to the enum that have no named
            // member, so those throw ArgumentOutOfRangeException instead of returning a default.
            return measGeometryTypeEnum switch
            {
                MeasGeometryTypeEnum.FortyfiveZero => SpecularGeometryType.FourtyFiveZero,
                MeasGeometryTypeEnum.D8Sci => SpecularGeometryType.D8Sci,
                MeasGeometryTypeEnum.D8Sce => SpecularGeometryType.D8Sce,
                MeasGeometryTypeEnum.Ma3Circular => SpecularGeometryType.Ma3Circular,
                MeasGeometryTypeEnum.Ma4Circular => SpecularGeometryType.Ma4Circular,
                MeasGeometryTypeEnum.Ma5 => SpecularGeometryType.Ma5Planar,
                MeasGeometryTypeEnum.Ma6 => SpecularGeometryType.Ma6Planar,
                MeasGeometryTypeEnum.Transmittance => SpecularGeometryType.Transmission,
                MeasGeometryTypeEnum.Undefined => SpecularGeometryType.Wildcard,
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
                MeasurementGeometryDtoEnum.FortyfiveZero => MeasGeometryTypeEnum.FortyfiveZero,
                MeasurementGeometryDtoEnum.D8Sci => MeasGeometryTypeEnum.D8Sci,
                MeasurementGeometryDtoEnum.D8Sce => MeasGeometryTypeEnum.D8Sce,
                MeasurementGeometryDtoEnum.Ma3Circular => MeasGeometryTypeEnum.Ma3Circular,
                MeasurementGeometryDtoEnum.Ma4Circular => MeasGeometryTypeEnum.Ma4Circular,
                MeasurementGeometryDtoEnum.Ma5 => MeasGeometryTypeEnum.Ma5,
                MeasurementGeometryDtoEnum.Ma6 => MeasGeometryTypeEnum.Ma6,
                MeasurementGeometryDtoEnum.Transmittance => MeasGeometryTypeEnum.Transmittance,
                MeasurementGeometryDtoEnum.D8SciSce => MeasGeometryTypeEnum.D8Sci,
                _ => throw new Exception($"Unsupported geometry {measurementGeometry}")
            };
    }
}
