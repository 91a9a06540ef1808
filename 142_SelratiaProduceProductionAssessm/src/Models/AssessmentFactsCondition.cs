/*
 * Read-only IAssessmentFactsCondition recording instrument type and serial number, geometry,
 * filter, a free-text aperture and a bandpass-corrected state. All six values are fixed at
 * construction, and none is checked, so the strings may be null or empty.
 */
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Domain.Models;
public class AssessmentFactsCondition(string instrumentType, GeometryTypeEnum geometryType, string instrumentSerialNumber, FilterTypeEnum filterType, string aperture, ProductionAssessmentBandpassCorrectedState bandpassCorrectedState) : IAssessmentFactsCondition
{
    public string InstrumentType { get; } = instrumentType;
    public GeometryTypeEnum GeometryType { get; } = geometryType;
    public string InstrumentSerialNumber { get; } = instrumentSerialNumber;
    public FilterTypeEnum FilterType { get; } = filterType;
    public string Aperture { get; } = aperture;
    public ProductionAssessmentBandpassCorrectedState BandpassCorrectedState { get; } = bandpassCorrectedState;
}
