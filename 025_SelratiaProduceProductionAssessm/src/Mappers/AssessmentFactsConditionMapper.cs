/*
 * Converts a domain facts condition into the client's AssessmentFactsCondition. Instrument type
 * id, serial number and aperture pass through unchanged, while geometry and filter go through the
 * injected mappers.
 */
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

public static class AssessmentFactsConditionMapper
{
    public static IAssessmentFactsCondition FromDomain(
        IFactsCondition factsConditions,
        IGeometryMapper geometryMapper,
        IFilterMapper filterMapper)
    {
        return new AssessmentFactsCondition(
            factsConditions.InstrumentTypeId,
            geometryMapper.Map(factsConditions.GetSpecularGeometryType()),
            factsConditions.InstrumentSerialNumber,
            filterMapper.Map(factsConditions.FilterType()),
            factsConditions.Aperture,
            factsConditions.BandpassCorrectedState.GetValueOrDefault().ConvertToSpectrometer().ConvertToProductionAssessment()
        );
    }
}
