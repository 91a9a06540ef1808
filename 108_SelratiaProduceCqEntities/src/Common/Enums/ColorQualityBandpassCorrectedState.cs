/*
 * Defines a three-state bandpass-correction enum and extension methods that convert it to and from
 * the Spectrometer and Compute enums of the same name. Each switch matches members by name rather
 * than casting numbers, so the enums need not share numeric values. The nullable overloads turn
 * null into Unknown, and the non-nullable ones widen to nullable and delegate; any unnamed value
 * throws ArgumentOutOfRangeException.
 */
using System;

namespace Selratia.Produce.Cq.Entities.Common.Enums
{
    using Compute = Selratia.Compute.Abstractions.Enums;
    using Spectrometer = Selratia.Spectrometer.Abstractions.Constants;

    /// <summary>
    /// BandpassCorrectedstate definition
    /// </summary>
    public enum ColorQualityBandpassCorrectedState
    {
        /// <summary>
        /// Unknown is zero, so a default-initialized value converts to the Unknown member of the
        /// other enums.
        /// </summary>
        Unknown=0,
        NotCorrected=1,
        Corrected=2,
    }

    public static class ColorQualityBandpassCorrectedStateExtensions
    {
        /// <summary>
        /// Only non-nullable input is accepted here; a Spectrometer value cast from an unlisted
        /// number throws rather than becoming Unknown.
        /// </summary>
        public static ColorQualityBandpassCorrectedState ConvertToColorQuality(this Spectrometer.BandpassCorrectedState bandpassCorrectedState)
        {
            return bandpassCorrectedState switch
            {
                Spectrometer.BandpassCorrectedState.Unknown => ColorQualityBandpassCorrectedState.Unknown,
                Spectrometer.BandpassCorrectedState.NotCorrected => ColorQualityBandpassCorrectedState.NotCorrected,
                Spectrometer.BandpassCorrectedState.Corrected => ColorQualityBandpassCorrectedState.Corrected,
                _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
            };
        }
        
        public static Spectrometer.BandpassCorrectedState ConvertToSpectrometer(this ColorQualityBandpassCorrectedState bandpassCorrectedState)
        {
            // The cast is required: without it, overload resolution picks this same method again
            // and the recursion never ends.
            return ConvertToSpectrometer((ColorQualityBandpassCorrectedState?)bandpassCorrectedState);
        }
        /// <summary>
        /// Example: null and Unknown both give Unknown, while (ColorQualityBandpassCorrectedState)7
        /// throws.
        /// </summary>
        public static Spectrometer.BandpassCorrectedState ConvertToSpectrometer(this ColorQualityBandpassCorrectedState? bandpassCorrectedState)
        {
            return bandpassCorrectedState switch
            {
                null => Spectrometer.BandpassCorrectedState.Unknown,
                ColorQualityBandpassCorrectedState.Unknown    => Spectrometer.BandpassCorrectedState.Unknown,
                ColorQualityBandpassCorrectedState.NotCorrected => Spectrometer.BandpassCorrectedState.NotCorrected,
                ColorQualityBandpassCorrectedState.Corrected    => Spectrometer.BandpassCorrectedState.Corrected,
                _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
            };
        }

        public static Compute.BandpassCorrectedState ConvertToCompute(this ColorQualityBandpassCorrectedState bandpassCorrectedState)
        {
            // Casts to nullable for the same reason as in ConvertToSpectrometer, so the call
            // reaches the overload below.
            return ConvertToCompute((ColorQualityBandpassCorrectedState?)bandpassCorrectedState);
        }
        public static Compute.BandpassCorrectedState ConvertToCompute(this ColorQualityBandpassCorrectedState? bandpassCorrectedState)
        {
            return bandpassCorrectedState switch
            {
                null => Compute.BandpassCorrectedState.Unknown,
                ColorQualityBandpassCorrectedState.Unknown    => Compute.BandpassCorrectedState.Unknown,
                ColorQualityBandpassCorrectedState.NotCorrected => Compute.BandpassCorrectedState.NotCorrected,
                ColorQualityBandpassCorrectedState.Corrected    => Compute.BandpassCorrectedState.Corrected,
                _ => throw new ArgumentOutOfRangeException(nameof(bandpassCorrectedState), bandpassCorrectedState, null)
            };
        }
    
    }
    
}
