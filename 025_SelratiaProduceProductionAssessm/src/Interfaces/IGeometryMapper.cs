/*
 * Declares conversions between geometry enums. GeometryTypeEnum maps both to and from
 * SpecularGeometryType, and onward to MeasGeometryTypeEnum. Measurement geometry DTO values map
 * either to a spectrum evaluation type or to GeometryType.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Spectrometer.Abstractions.Constants;
using GeometryType = Selratia.Produce.ProductionAssessment.Abstractions.Enum.GeometryType;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    public interface IGeometryMapper
    {
        SpectrumEvaluationType MapHubGeometryDtoToEvaluationType(MeasurementGeometryDtoEnum measurementGeometry);
        MeasGeometryTypeEnum Map(GeometryTypeEnum geometryType);
        GeometryTypeEnum Map(SpecularGeometryType specularGeometryType);
        SpecularGeometryType MapGeometryType(GeometryTypeEnum geometryTypeEnum);
        /// <summary>
        /// Takes a nullable geometry, so callers may pass an absent value.
        /// </summary>
        GeometryType MapMeasurementGeometryToGeometryType(MeasurementGeometryDtoEnum? geometryType);
    }
}
