/*
 * Builds the array of tolerance DTOs for an assessment request from a measurement geometry.
 */
using Selratia.ColorHub.Abstractions.Enums;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IArtificialAttributeExtender
{
    ToleranceDto[] CreateAssessmentRequestTolerances(MeasurementGeometryDtoEnum measurementGeometryDtoEnum);
}
