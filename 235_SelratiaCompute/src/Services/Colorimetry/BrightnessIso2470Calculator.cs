/*
 * Computes a brightness value as the weighted sum of twelve converted spectral values, starting at
 * IndexFor400, divided by a fixed constant.
 */
namespace Selratia.Compute.Services.Colorimetry;

using Abstractions.Common;
using Abstractions.Common.Colorimetry.Interfaces;

/// <summary>
/// ISO 2470 brightness calculation
/// </summary>
public class BrightnessIso2470Calculator : IBrightnessIso2470Calculator
 {
    private const int StepSize = 9;
    private const int IndexFor400 = 4;

    private static readonly double[] Weights = [
        1.0,
        6.7,
        18.2,
        34.5,
        57.6,
        82.5,
        100.0,
        88.7,
        53.1,
        20.3,
        5.6,
        0.3
    ];

    public double Calculate(IReadOnlyCollection<double> spectralData)
    {
        // The converted array must hold at least 16 values, because indexes 4 through 15 are read.
        // Shorter data throws IndexOutOfRangeException.
        double[] convertedSpectralData = LegacySpectrumConverter.ConvertSpectrum(spectralData);

        int j = IndexFor400;
        double d467 = 0.0;

        foreach (double s in Weights)
        {
            d467 += s * convertedSpectralData[j++];
        }

        d467 /= 4.685;

        return d467;
    }
}
