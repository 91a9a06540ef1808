namespace Selratia.Domain.DbEntities.SampleAggregate;

/// <summary>
/// Unknown is 0, the default value.
/// </summary>
public enum SpecifyBandpassCorrectedState
{
    Unknown,
    NotCorrected,
    Corrected,
    BandpassCorrectedYesUncertainty, // used by 250_GarleVia
    BandpassCorrectedColorInstrument // used by 249_KonicaMinoltaCm26xxBase
}
