/*
 * Reads the fields of a SpectrumFormat and turns each into the matching compute-side spectrum
 * enum, describing a spectrum by its first wavelength, step and value count. The three static
 * methods are independent: each checks one field, accepts only the listed values and throws a
 * plain Exception naming the rejected value for anything else. For example FirstValue 380, Step 10
 * and ValuesCount 36 give W380, TenNm and ThirtySix.
 */
using System;
using Selratia.Compute.Abstractions.Enums;
using SpectrumConverterEnums = Selratia.Compute.Abstractions.Enums.SpectrumConverterEnums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.Hub.Converter
{
    public class SpectrumDataConverter
    {
        public static SpectrumConverterEnums.FirstWavelengthEnum GetFirstWavelength(SpectrumFormat spectrumFormat)
        {
            // Only 400 and 380 are accepted; any other first value, such as 360, reaches the throw
            // below.
            if (spectrumFormat.FirstValue == 400)
            {
                return SpectrumConverterEnums.FirstWavelengthEnum.W400;
            }

            if (spectrumFormat.FirstValue == 380)
            {
                return SpectrumConverterEnums.FirstWavelengthEnum.W380;
            }

            throw new Exception($"Unsupported spectrum format first value {spectrumFormat.FirstValue}");
        }

        public static SpectrumConverterEnums.SpectrumStepsEnum GetSpectrumSteps(SpectrumFormat spectrumFormat)
        {
            switch (spectrumFormat.Step)
            {
                case 10:
                    return SpectrumConverterEnums.SpectrumStepsEnum.TenNm;
                case 20:
                    return SpectrumConverterEnums.SpectrumStepsEnum.TwentyNm;
                default:
                    throw new Exception($"Unsupported spectrum format step {spectrumFormat.Step}");
            }
        }

        public static SpectrumConverterEnums.SpectrumLengthClassicEnum GetSpectrumLengthClassic(SpectrumFormat spectrumFormat)
        {
            switch (spectrumFormat.ValuesCount)
            {
                case 31:
                    return SpectrumConverterEnums.SpectrumLengthClassicEnum.ThirtyOne;
                case 36:
                    return SpectrumConverterEnums.SpectrumLengthClassicEnum.ThirtySix;
                default:
                    throw new Exception($"Unsupported spectrum format step {spectrumFormat.ValuesCount}");
            }
        }
    }
}
