/*
 * Converts measurement geometry values between the combined GeometryTypeEnum, the spectrometer and
 * specular geometry enums, and the hub's measurement geometry DTO, and chooses a spectrum
 * evaluation type from that DTO. Each method is a stateless lookup. The methods differ in how they
 * treat values outside their tables: some fall back to Undefined or Default, and others throw
 * different exception types.
 */
using System.ComponentModel;
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using GeometryType = Selratia.Produce.ProductionAssessment.Abstractions.Enum.GeometryType;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers
{
    public class GeometryMapper : IGeometryMapper
    {
        /// <summary>
        /// Only FortyfiveZero and Transmittance select the legacy evaluation types. Every other DTO
        /// value, including any value added to the DTO enum later, gets Default.
        /// </summary>
        public SpectrumEvaluationType MapHubGeometryDtoToEvaluationType(MeasurementGeometryDtoEnum measurementGeometry)
        {
            return measurementGeometry switch
            {
                MeasurementGeometryDtoEnum.FortyfiveZero => SpectrumEvaluationType.Legacy45_0,
                MeasurementGeometryDtoEnum.Transmittance => SpectrumEvaluationType.Legacy00_D8,
                _ => SpectrumEvaluationType.Default
            };
        }
        /// <summary>
        ///     Our combined geometry enum is legacy and contains too many enums which are not needed, we map them to the correct geometry and viewing angle
        /// </summary>
        public MeasGeometryTypeEnum Map(GeometryTypeEnum geometryType)
        {
            // Undefined and D8SciSce are valid members that have no measurement geometry, so they
            // throw NotSupportedException. Values outside the enum throw
            // InvalidEnumArgumentException instead, which lets a caller tell the two cases apart.
            return geometryType switch
            {
                GeometryTypeEnum.Undefined => throw new NotSupportedException("GeometryTypeEnum.Undefined"),
                GeometryTypeEnum.FortyfiveZero => MeasGeometryTypeEnum.FortyfiveZero,
                GeometryTypeEnum.D8Sci => MeasGeometryTypeEnum.D8Sci,
                GeometryTypeEnum.D8Sce => MeasGeometryTypeEnum.D8Sce,
                GeometryTypeEnum.D8SciSce => throw new NotSupportedException("GeometryTypeEnum.D8SciSce"),
                GeometryTypeEnum.Transmittance => MeasGeometryTypeEnum.Transmittance,
                _ => throw new InvalidEnumArgumentException(nameof(geometryType), (int)geometryType, typeof(GeometryTypeEnum))
            };
        }

        /// <summary>
        ///     Our combined geometry enum is legacy and contains too many enums which are not needed, we map them to the correct geometry and viewing angle
        /// </summary>
        public GeometryTypeEnum Map(SpecularGeometryType specularGeometryType)
        {
            // Wildcard has no counterpart in the combined enum and becomes Undefined. Any specular
            // value not listed below ends at the NotImplementedException.
            if (specularGeometryType == SpecularGeometryType.FourtyFiveZero)
                return GeometryTypeEnum.FortyfiveZero;
            if (specularGeometryType == SpecularGeometryType.D8Sci)
                return GeometryTypeEnum.D8Sci;
            if (specularGeometryType == SpecularGeometryType.D8Sce)
                return GeometryTypeEnum.D8Sce;
            if (specularGeometryType == SpecularGeometryType.D8SciSce)
                return GeometryTypeEnum.D8SciSce;
            if (specularGeometryType == SpecularGeometryType.Transmission)
                return GeometryTypeEnum.Transmittance;
            if (specularGeometryType == SpecularGeometryType.Wildcard)
                return GeometryTypeEnum.Undefined;
            throw new NotImplementedException(specularGeometryType.ToString()); // should not happen, but can not be used in enum
        }

        public SpecularGeometryType MapGeometryType(GeometryTypeEnum geometryTypeEnum)
        {
            // Inverse of Map(SpecularGeometryType): Undefined goes to Wildcard. With that pairing,
            // Map(MapGeometryType(x)) returns x for every named GeometryTypeEnum member, for
            // example Transmittance to Transmission and back to Transmittance.
            return geometryTypeEnum switch
            {
                GeometryTypeEnum.Undefined => SpecularGeometryType.Wildcard,
                GeometryTypeEnum.FortyfiveZero => SpecularGeometryType.FourtyFiveZero,
                GeometryTypeEnum.D8Sci => SpecularGeometryType.D8Sci,
                GeometryTypeEnum.D8Sce => SpecularGeometryType.D8Sce,
                GeometryTypeEnum.D8SciSce => SpecularGeometryType.D8SciSce,
                GeometryTypeEnum.Transmittance => SpecularGeometryType.Transmission,
                _ => throw new InvalidEnumArgumentException(nameof(geometryTypeEnum), (int)geometryTypeEnum, typeof(GeometryTypeEnum))
            };
        }

        public GeometryType MapMeasurementGeometryToGeometryType(MeasurementGeometryDtoEnum? geometryType)
        {
            // A missing geometry is treated like an unrecognised one. Both give Undefined, so this
            // method never throws.
            if (geometryType == null)
                return GeometryType.Undefined;

            return geometryType switch
            {
                MeasurementGeometryDtoEnum.FortyfiveZero => GeometryType.FortyfiveZero,
                MeasurementGeometryDtoEnum.Transmittance => GeometryType.Transmittance,
                _ => GeometryType.Undefined
            };
        }
    }
}
