/*
 * Immutable record that bundles a target's sample configuration, color, contrast and substrate.
 */
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation.CalcSe;

public record ColibriTargetDto(
    SampleConfigDto SampleConfig,
    ISelratiaTargetColor Color,
    ITargetContrast Contrast,
    IMeasuredOrCalibratedSubstrate Substrate)
{
}
