/*
 * Holds a measured substrate and converts it into the scientific engine's substrate DTO. The
 * measurement type, the transparency flag and the substrate factor are all derived from
 * Technology.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Domain.Constants;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Domain;

public class Substrate
{
    public required Guid Oid { get; init; }
    
    public required double[] RemissionOverWhite { get; init; }
    
    public required double[] RemissionOverBlack { get; init; }
    
    public required int NumberOfMeasurements { get; init; }

    public required bool HasGloss { get; init; }

    /// <summary>
    /// Nullable; a null technology is neither transparent nor OPV and gets a remission measurement
    /// type.
    /// </summary>
    public required SAMPLE_TECHNOLOGY? Technology { get; init; }

    public required double SubstrateFactor { get; init; }
    
    public required BandpassCorrectedState BandpassCorrected { get; init; }

    public ColibriMeasuredSubstrateDto ToDto()
    {
        // Transparent technology sets the transparency flag. SubstrateFactor is sent only for OPV,
        // and every other technology sends 0. The bandpass state wraps the engine DTO.
        return new ColibriMeasuredSubstrateDto(new MeasuredSubstrateDto(GetMeasurementType(Technology, NumberOfMeasurements),
            HasGloss,
            Technology == SAMPLE_TECHNOLOGY.Transparent,
            Technology == SAMPLE_TECHNOLOGY.OPV ? SubstrateFactor : 0,
            RemissionOverWhite,
            RemissionOverBlack),
            BandpassCorrected);
    }
    
    /// <summary>
    /// Absorption meters mean transmission. Otherwise exactly two measurements mean over white and
    /// black, and any other count, such as 1 or 3, means over white only.
    /// </summary>
    private static MeasurementType GetMeasurementType(SAMPLE_TECHNOLOGY? technology, int numberOfMeasurements)
    {
        // ReSharper disable once InvertIf
        if (technology == SAMPLE_TECHNOLOGY.ABSORPTION_METERS)
        {
            return MeasurementType.TRANSMISSION;
        }

        return numberOfMeasurements == 2 ? MeasurementType.REMISSION_OVER_WHITE_AND_BLACK : MeasurementType.REMISSION_OVER_WHITE;
    }
}
