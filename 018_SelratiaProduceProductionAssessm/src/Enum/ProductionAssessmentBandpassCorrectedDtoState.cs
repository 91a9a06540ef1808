/*
 * Bandpass correction state; Unknown is 0, distinct from the null that FactsConditionDto allows.
 */
namespace Selratia.Produce.ProductionAssessment.Abstractions.Enum;

public enum ProductionAssessmentBandpassCorrectedDtoState
{
    Unknown = 0,
    NotCorrected = 1,
    Corrected = 2
}
