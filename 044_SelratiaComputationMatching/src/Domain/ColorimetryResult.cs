/*
 * Holds the colorimetric outputs of a match: the LCh coordinate over white and its fitted
 * counterpart, the contrast fit, metameric and inconsistency indices, and colour differences under
 * several delta-E formulas.
 */
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Matching.Domain;

public class ColorimetryResult
{
    public required IColorCoordLabCh CoordinateOverWhite { get; init; }

    /// <summary>
    /// Nullable, unlike the measured coordinate, so a result may carry no fitted coordinate.
    /// </summary>
    public required IColorCoordLabCh? CoordinateOverWhiteFit { get; init; }

    public required double ContrastFit { get; init; }

    public required double[] MetamericIndices { get; init; }

    public required double[] ColorInconsistencies { get; init; }

    public required double[] DeltaECmc { get; init; }

    public required double DeltaE94 { get; init; }

    public required double DeltaE00 { get; init; }

    public required double DeltaEFmc2 { get; init; }

    public required double DeltaEHunter { get; init; }

    public required double DeltaEWithOffset { get; init; }

    public required IDeltaELabCHResult DeltaELabCh { get; init; }
}
