/*
 * Describes measurement conditions: instrument type and serial, geometry, filter, aperture and
 * bandpass correction. It serves both as the evaluation's condition filter and as a target's
 * condition; the enum fields are nullable so each can be left unset.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;

namespace Selratia.Produce.ProductionAssessment.Abstractions.Dto;

public class FactsConditionDto
{
    public string InstrumentTypeId { get; set; }
    public GeometryType? GeometryType { get; set; }
    public string InstrumentSerialNumber { get; set; }
    public FilterType? FilterType { get; set; }
    public string Aperture { get; set; }
    public ProductionAssessmentBandpassCorrectedDtoState? BandpassCorrectedState { get; set; }
}
