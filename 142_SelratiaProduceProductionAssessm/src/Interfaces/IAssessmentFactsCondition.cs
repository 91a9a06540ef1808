using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Domain.Interfaces;

/// <summary>
/// Represents the conditions of the assessment given in the FACTS environment.
/// </summary>
public interface IAssessmentFactsCondition
{
    /// <summary>
    /// Geometry type of the measurement.
    /// </summary>
    GeometryTypeEnum GeometryType { get; }

    /// <summary>
    /// Instrument type of the measurement (e.g. "Q7", "M8", "C10").
    /// </summary>
    string InstrumentType { get; }

    /// <summary>
    /// Serial number of the instrument used for the measurement.
    /// </summary>
    string InstrumentSerialNumber { get; }

    /// <summary>
    /// Type of the used filter.
    /// </summary>
    FilterTypeEnum FilterType { get; }

    /// <summary>
    /// Aperture setting of the instrument.
    /// </summary>
    string Aperture { get; }

    /// <summary>
    /// Indicates whether the measurement was bandpass corrected.
    /// </summary>
    ProductionAssessmentBandpassCorrectedState BandpassCorrectedState { get; }
}
