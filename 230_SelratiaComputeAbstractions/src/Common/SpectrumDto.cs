/*
 * Wraps a processed spectrum, its raw counterpart and the measurement conditions, and answers
 * wavelength lookups and processing-flag queries. The two data constructors validate through
 * SpectrumDtoValidator and throw on failure. The copy constructor takes the three references from
 * another instance without validating.
 */
using Selratia.Compute.Abstractions.Common.Colorimetry;
using Selratia.Compute.Abstractions.Enums;
using FluentValidation;
using Newtonsoft.Json;

namespace Selratia.Compute.Abstractions.Common
{

    public class SpectrumDto
    {
        public SpectrumDto(double[] spectralData, double[] spectralDataRaw, MeasurementConditionsDto measurementConditions)
        {
            SpectralData = spectralData;
            SpectralDataRaw = spectralDataRaw;
            MeasurementConditions = measurementConditions;

            SpectrumDtoValidator validator = new();
            validator.ValidateAndThrow(this);
        }

        /// <summary>
        /// When only one array is supplied, SpectralDataRaw refers to the same array as
        /// SpectralData.
        /// </summary>
        [JsonConstructor]
        public SpectrumDto(double[] spectralData, MeasurementConditionsDto measurementConditions)
        {
            SpectralData = spectralData;
            SpectralDataRaw = spectralData;
            MeasurementConditions = measurementConditions;

            SpectrumDtoValidator validator = new();
            validator.ValidateAndThrow(this);
        }

        /// <summary>
        /// No validation runs, and the arrays are shared with the source instance, not copied.
        /// </summary>
        public SpectrumDto(SpectrumDto spectrumDto)
        {
            SpectralData = spectrumDto.SpectralData;
            SpectralDataRaw = spectrumDto.SpectralDataRaw;
            MeasurementConditions = spectrumDto.MeasurementConditions;
        }

        public double[] SpectralData { get; }
        public double[] SpectralDataRaw { get; }
        public MeasurementConditionsDto MeasurementConditions { get; }

        /// <summary>
        /// Treats the argument as a wavelength on a 10 nm grid starting at 360 (index 0). For
        /// example, 550 gives index 19 and returns SpectralData[19]. Values of 555, zero or below,
        /// below 360, or beyond the array's end return NaN, because only an exact in-range index is
        /// accepted.
        /// </summary>
        public double GetIntensityAt(double intensity)
        {
            if (intensity > 0)
            {
                var fIndex = (intensity - 360) / 10;
                var index = (int)System.Math.Truncate(fIndex);
                if (index >= 0 && index < SpectralData.Length && System.Math.Abs(index - fIndex) < double.Epsilon)
                {
                    return SpectralData[index];
                }
            }

            return double.NaN;
        }

        public double GetIntensityAt(string intensity)
        {
            // Parsing uses the current culture's number format. Unparseable text is routed through
            // -1, which yields NaN.
            var isDouble = double.TryParse(intensity, out var dem);
            return !isDouble ? GetIntensityAt(-1) : GetIntensityAt(dem);
        }

        /// <summary>
        /// True only for D8Sci geometry when AppliedProcessing has no GlossCorrection entry.
        /// </summary>
        public bool IsGlossIncluded()
        {
            return MeasurementConditions.MeasGeometryType == MeasGeometryTypeEnum.D8Sci &&
                   !MeasurementConditions.AppliedProcessing.ContainsKey(SpectrumProcessingTypeEnum.GlossCorrection);
        }

        /// <summary>
        /// Only reports whether a SaundersonCorrection entry is present in AppliedProcessing. It
        /// changes no data.
        /// </summary>
        public bool ApplySaundersonCorrection()
        {
            return MeasurementConditions.AppliedProcessing.ContainsKey(SpectrumProcessingTypeEnum.SaundersonCorrection);
        }
    }
}
