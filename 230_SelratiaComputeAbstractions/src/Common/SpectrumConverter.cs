/*
 * Normalises a 10 nm spectrum onto a fixed wavelength grid without interpolating. Convert checks
 * the sample count against the declared length, picks the source start wavelength, and calls
 * ConvertWithNoInterpolation, which maps onto the 43-point grid from 360 nm. Convert36 maps a
 * spectrum that starts at 400 nm onto a 36-point grid from 380 nm and does no length check. Target
 * points below the source range repeat the first sample, and points above it repeat the last.
 */
using System;
using Selratia.Compute.Abstractions.Enums;
using SpectrumConverterEnums = Selratia.Compute.Abstractions.Enums.SpectrumConverterEnums;

// ReSharper disable InconsistentNaming

namespace Selratia.Compute.Abstractions.Common
{
    public static class SpectrumConverter
    {
        public static double[] Convert(double[] yValues, SpectrumConverterEnums.FirstWavelengthEnum sourceFirstWavelength, SpectrumConverterEnums.SpectrumStepsEnum step, SpectrumConverterEnums.SpectrumLengthClassicEnum nValues)
        {
            // The declared length and the start wavelength are independent inputs, so 31 values
            // starting at 400 nm cover 400 to 700 nm. Any mismatch throws before conversion.
            switch (nValues)
            {
                case SpectrumConverterEnums.SpectrumLengthClassicEnum.ThirtyOne:
                    if (yValues.Length != 31)
                    {
                        throw new InvalidOperationException($"Spectrum length expected: 31, but " +
                                                            $" {yValues.Length} was provided");
                    }
                    break;
                case SpectrumConverterEnums.SpectrumLengthClassicEnum.ThirtySix:
                    if (yValues.Length != 36)
                    {
                        throw new InvalidOperationException($"Spectrum length expected: 36, but " +
                                                            $" {yValues.Length} was provided");
                    }
                    break;
                case SpectrumConverterEnums.SpectrumLengthClassicEnum.ThirtyFive:
                    if (yValues.Length != 35)
                    {
                        throw new InvalidOperationException($"Spectrum length expected: 35, but " +
                                                            $" {yValues.Length} was provided");
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(nValues), nValues, null);
            }

            // Only 10 nm steps are converted. Five and twenty nanometre steps and unknown values
            // all throw.
            switch (step)
            {
                case SpectrumConverterEnums.SpectrumStepsEnum.TenNm:
                    {
                        switch (sourceFirstWavelength)
                        {
                            case SpectrumConverterEnums.FirstWavelengthEnum.W380:
                                return ConvertWithNoInterpolation(yValues, 380);

                            case SpectrumConverterEnums.FirstWavelengthEnum.W400:
                                return ConvertWithNoInterpolation(yValues, 400);

                            case SpectrumConverterEnums.FirstWavelengthEnum.W360:
                                return ConvertWithNoInterpolation(yValues, 360);

                            default:
                                throw new ArgumentOutOfRangeException(nameof(sourceFirstWavelength), sourceFirstWavelength, null);
                        }
                    }
                case SpectrumConverterEnums.SpectrumStepsEnum.FiveNm:
                    throw new ArgumentOutOfRangeException(nameof(step), step, "Not supported");

                case SpectrumConverterEnums.SpectrumStepsEnum.TwentyNm:
                    throw new ArgumentOutOfRangeException(nameof(step), step, "Not supported");

                default:
                    throw new ArgumentOutOfRangeException(nameof(step), step, "Not supported");
            }
        }
        /// <summary>
        /// Tracing 36 values from 400 nm: targets 380 and 390 repeat yValues[0], then target 380 +
        /// 10i takes yValues[i - 2]. The output ends at 730 nm with yValues[33], so the last two
        /// inputs are not used.
        /// </summary>
        internal static double[] Convert36(double[] yValues)
        {
            return ConvertWithNoInterpolation(yValues, 400, 36);
        }
        /// <summary>
        /// Walks the target grid with i while j points at the source sample being copied. j
        /// advances only after a target at or above the source start and below the source's last
        /// wavelength, so it never passes the final index.
        /// </summary>
        private static double[] ConvertWithNoInterpolation(double[] yValues, double sourceFirstWavelength, int desiredLength = 43)
        {
            int j = 0;
            var lastWaveWave = sourceFirstWavelength + 10 * (yValues.Length - 1);
            var desiredFirstWavelength = GetTargetFirstWaveLength(desiredLength);
            double[] yDesired = new double[desiredLength];
            for (int i = 0; i < yDesired.Length; i++)
            {
                // With the advance rule, this only triggers when yValues is empty, and the result
                // is then all zeros.
                if (j >= yValues.Length)
                {
                    break; // break if no more values to use
                }

                yDesired[i] = yValues[j];
                // Example: 31 values from 400 nm give a last wavelength of 700. Targets 360 to 390
                // copy yValues[0] without advancing, 400 copies yValues[0] and advances, and so
                // on. Target 700 copies yValues[30], and targets 710 to 780 keep repeating
                // yValues[30].
                if (desiredFirstWavelength + i * 10 >= sourceFirstWavelength && desiredFirstWavelength + i * 10 < lastWaveWave)
                {
                    j++;
                }

            }
            return yDesired;
        }

        /// <summary>
        /// Maps the output length to its first wavelength: 43 and 35 start at 360, 36 at 380 and 31
        /// at 400. Any other length throws NotSupportedException.
        /// </summary>
        private static int GetTargetFirstWaveLength(int desiredLength)
        {
            int desiredFirstWavelength;
            switch (desiredLength)
            {
                case 43:
                    desiredFirstWavelength = 360;
                    break;
                case 36:
                    desiredFirstWavelength = 380;
                    break;
                case 31:
                    desiredFirstWavelength = 400;
                    break;
                case 35:
                    desiredFirstWavelength = 360;
                    break;
                default:
                    throw new NotSupportedException();
            }

            return desiredFirstWavelength;
        }
    }
}
