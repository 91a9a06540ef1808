/*
 * Implicit values run from 0 to 4; Unknown is 0 and therefore the default.
 */
namespace Selratia.Domain.DbEntities.SampleAggregate;

public enum SpecifyBandpassCorrectedState
{
    Unknown,
    NotCorrected,
    Corrected,
    BandpassCorrectedYesUncertainty,
    BandpassCorrectedColorInstrument
}
