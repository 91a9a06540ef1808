/*
 * Holds one measured sample: remission spectra over white and black, the measurement count, gloss,
 * transmission and artificial flags, and the bandpass correction state.
 */
using Selratia.Compute.Abstractions.Enums;

namespace Selratia.Computation.Matching.Domain;

public class Measurement
{
    public required int NumberOfMeasurements { get; init; }

    public required bool HasGloss { get; init; }

    public required bool IsTransmission { get; init; }

    public required double[] RemissionOverWhite { get; init; }

    public required double[] RemissionOverBlack { get; init; }

    public required BandpassCorrectedState BandpassCorrected { get; init; }

    public required bool IsArtificial { get; init; }
}
