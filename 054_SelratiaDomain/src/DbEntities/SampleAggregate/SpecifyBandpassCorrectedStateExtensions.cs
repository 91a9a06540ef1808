/*
 * Converts a bandpass-corrected state between three enums: BandpassCorrectedState,
 * SpecifyBandpassCorrectedState and the Compute BandpassCorrectedState. Each non-nullable overload
 * casts its argument to nullable and delegates to the nullable overload, so each direction has a
 * single switch. In every switch, null and Unknown both give Unknown, and a value outside the
 * named members throws ArgumentOutOfRangeException.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.SampleAggregate;

public static class SpecifyBandpassCorrectedStateExtensions
{
    /// <summary>
    /// Widening to nullable sends the call to the overload below, so a change to the mapping is
    /// made in one switch only.
    /// </summary>
    public static SpecifyBandpassCorrectedState ConvertToSpecify(this BandpassCorrectedState bandpassCorrectedState) =>
        ConvertToSpecify((BandpassCorrectedState?)bandpassCorrectedState);

    public static SpecifyBandpassCorrectedState ConvertToSpecify(this BandpassCorrectedState? bandpassCorrectedState) =>
        bandpassCorrectedState switch
        {
            null => SpecifyBandpassCorrectedState.Unknown,
            BandpassCorrectedState.Unknown => SpecifyBandpassCorrectedState.Unknown,
            BandpassCorrectedState.NotCorrected => SpecifyBandpassCorrectedState.NotCorrected,
            BandpassCorrectedState.Corrected => SpecifyBandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null),
        };

    public static BandpassCorrectedState ConvertToSpectrometer(
        this SpecifyBandpassCorrectedState bandpassCorrectedState) =>
        ConvertToSpectrometer((SpecifyBandpassCorrectedState?)bandpassCorrectedState);

    public static BandpassCorrectedState ConvertToSpectrometer(
        this SpecifyBandpassCorrectedState? bandpassCorrectedState) =>
        bandpassCorrectedState switch
        {
            null => BandpassCorrectedState.Unknown,
            SpecifyBandpassCorrectedState.Unknown => BandpassCorrectedState.Unknown,
            SpecifyBandpassCorrectedState.NotCorrected => BandpassCorrectedState.NotCorrected,
            SpecifyBandpassCorrectedState.Corrected => BandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null),
        };

    public static Compute.Abstractions.Enums.BandpassCorrectedState ConvertToCompute(
        this SpecifyBandpassCorrectedState bandpassCorrectedState) =>
        ConvertToCompute((SpecifyBandpassCorrectedState?)bandpassCorrectedState);

    /// <summary>
    /// The same three-way mapping as ConvertToSpectrometer, but its target is the Compute enum, so
    /// the two outputs agree member for member.
    /// </summary>
    public static Compute.Abstractions.Enums.BandpassCorrectedState ConvertToCompute(
        this SpecifyBandpassCorrectedState? bandpassCorrectedState) =>
        bandpassCorrectedState switch
        {
            null => Compute.Abstractions.Enums.BandpassCorrectedState.Unknown,
            SpecifyBandpassCorrectedState.Unknown => Compute.Abstractions.Enums.BandpassCorrectedState.Unknown,
            SpecifyBandpassCorrectedState.NotCorrected => Compute.Abstractions.Enums.BandpassCorrectedState
                .NotCorrected,
            SpecifyBandpassCorrectedState.Corrected => Compute.Abstractions.Enums.BandpassCorrectedState.Corrected,
            _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null),
        };
}
