/*
 * Record that pairs a target sample with its bandpass-correction state; the public copy
 * constructor creates a new instance from an existing one.
 */
using Selratia.Compute.Abstractions.Enums;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

// A Target sample with bandpass state info
public record ColibriTargetSampleDto(
    TargetSampleDto TargetSampleDto,
    BandpassCorrectedState BandpassCorrected
)
{
    /// <summary>
    /// Assigns both members from the given instance, so the new record holds the same two values.
    /// </summary>
    public ColibriTargetSampleDto(ColibriTargetSampleDto targetSampleDto)
    {
        TargetSampleDto = targetSampleDto.TargetSampleDto;
        BandpassCorrected = targetSampleDto.BandpassCorrected;
    }
}
