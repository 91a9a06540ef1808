/*
 * Maps the compute layer's BandpassCorrectedState to the spectrometer's enum of the same name and
 * back, value by value. Each non-nullable overload casts to nullable and delegates, so null and
 * Unknown both map to Unknown. Any value other than Unknown, Simple or Advanced throws
 * ArgumentOutOfRangeException.
 */
using System;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Extensions
{
    public static class ComputeBandpassCorrectedExtensions
    {
        /// <summary>
        /// Lets non-nullable callers share the single mapping in the nullable overload.
        /// </summary>
        public static BandpassCorrectedState ConvertToSpectrometer(this Compute.Abstractions.Enums.BandpassCorrectedState bandpassCorrectedState)
        {
            return ConvertToSpectrometer((Compute.Abstractions.Enums.BandpassCorrectedState?)bandpassCorrectedState);
        }
        /// <summary>
        /// The switch matches by member name, not by number, so the two enums may order their
        /// values differently.
        /// </summary>
        public static BandpassCorrectedState ConvertToSpectrometer(this Compute.Abstractions.Enums.BandpassCorrectedState? bandpassCorrectedState)
        {
            return bandpassCorrectedState switch
            {
                    null
                    or Compute.Abstractions.Enums.BandpassCorrectedState.Unknown => BandpassCorrectedState.Unknown,
                    Compute.Abstractions.Enums.BandpassCorrectedState.Simple => BandpassCorrectedState.Simple,
                    Compute.Abstractions.Enums.BandpassCorrectedState.Advanced => BandpassCorrectedState.Advanced,
                    _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
            };
        }
        public static Compute.Abstractions.Enums.BandpassCorrectedState ConvertToCompute(this BandpassCorrectedState bandpassCorrectedState)
        {
            return ConvertToCompute((BandpassCorrectedState?)bandpassCorrectedState);
        }
        public static Compute.Abstractions.Enums.BandpassCorrectedState ConvertToCompute(this BandpassCorrectedState? bandpassCorrectedState)
        {
            return bandpassCorrectedState switch
            {
                    null
                    or BandpassCorrectedState.Unknown => Compute.Abstractions.Enums.BandpassCorrectedState.Unknown,
                    BandpassCorrectedState.Simple => Compute.Abstractions.Enums.BandpassCorrectedState.Simple,
                    BandpassCorrectedState.Advanced => Compute.Abstractions.Enums.BandpassCorrectedState.Advanced,
                    _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
            };
        }
    }
}
