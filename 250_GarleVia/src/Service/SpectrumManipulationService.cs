/*
 * Converts raw instrument spectra into scaled values and reshapes them to the wavelength layouts
 * callers ask for. Raw values are either divided by 100, or first multiplied by a per-index white
 * correction: reference white over measured white, both parsed from 40-value strings. The result
 * is then copied out at 16, 31 or 36 points using fixed index ranges. Other methods check a domain
 * spectrum against a nominal grid, undo the scaling, or pass the conversion to the spectrum
 * helper, which only the two-argument constructor sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Spectrometer.Abstractions.OnTheWayOut.RequiredInterfaces;
using Selratia.Domain.Computation;
using Selratia.Spectrometer.Localization.Abstractions;

namespace GarleVia.Service;

public class SpectrumManipulationService
{
    private readonly ISpectrometerLogger logger;
    /// <summary>
    /// Stays null after the logger-only constructor, and the helper-based conversions then fail
    /// with NullReferenceException.
    /// </summary>
    private readonly ISpectrumHelper     mathematicsService;

    public SpectrumManipulationService(ISpectrometerLogger logger,
                                       ISpectrumHelper spectrumHelper)
    {
        this.logger        = logger;
        mathematicsService = spectrumHelper;
    }

    /// <summary>
    /// Without a spectrum helper: for callers that only check and scale spectra. The format
    /// conversions (ConvertSpectrumToDeviceFormat, ConvertSpectrumToColibriWavelength by format)
    /// need the helper of the other constructor.
    /// </summary>
    public SpectrumManipulationService(ISpectrometerLogger logger)
    {
        this.logger = logger;
    }

    public double[] ConvertRawSpectrumToRealSpectrumWithCorrectionAndScaling(double[] rawSpectrum,
                                                                             string whiteReferenceSpectrumAsString,
                                                                             string whiteMeasuredCalibrationSpectrumAsString,
                                                                             int wavelengths,
                                                                             string instrumentType)
    {
        // The correction reads raw indices 0 to 39, so rawSpectrum needs at least 40 values. The
        // wavelength selection afterwards uses at most indices 2 to 37.
        var realSpectrum = ApplyCalibrationCorrectionAndScaling(rawSpectrum,
                                                                whiteReferenceSpectrumAsString,
                                                                whiteMeasuredCalibrationSpectrumAsString);
        return ConvertSpectrumToColibriWavelength(realSpectrum, wavelengths, instrumentType);
    }

    public double[] ConvertRawSpectrumToRealSpectrumWithScaling(double[] rawSpectrum,
                                                                int wavelengths,
                                                                string instrumentType)
    {
        var realSpectrum = Scale(rawSpectrum);
        return ConvertSpectrumToColibriWavelength(realSpectrum, wavelengths, instrumentType);
    }

    private double[] GetWhiteReferenceSpectrum(string whiteReferenceSpectrumAsString)
    {
        return SpectrumString2DoubleArray(whiteReferenceSpectrumAsString);
    }

    private double[] GetWhiteMeasuredCalibrationSpectrum(string whiteMeasuredCalibrationSpectrumAsString)
    {
        return SpectrumString2DoubleArray(whiteMeasuredCalibrationSpectrumAsString);
    }

    private double[] SpectrumString2DoubleArray(string spectrumAsString)
    {
        logger.LogDebug("spectrumAsString {SpectrumAsString}", spectrumAsString);
        // Splits on single spaces, so doubled or leading spaces yield empty tokens that
        // double.Parse rejects. Fewer than 40 tokens throws IndexOutOfRangeException, and tokens
        // after the 40th are ignored.
        var whiteReferenceSpectrumString = spectrumAsString.Split(' ');
        var spectrum = new double[40];
        for (var i = 0; i < 40; i++)
        {
            spectrum[i] = double.Parse(whiteReferenceSpectrumString[i], CultureInfo.InvariantCulture);
        }

        return spectrum;
    }

    private double[] ApplyCalibrationCorrectionAndScaling(
        IReadOnlyList<double> rawSpectrum,
        string whiteReferenceSpectrumAsString,
        string whiteMeasuredCalibrationSpectrumAsString)
    {
        var whiteReferenceSpectrum =
            GetWhiteReferenceSpectrum(whiteReferenceSpectrumAsString);
        var whiteMeasuredCalibrationSpectrum =
            GetWhiteMeasuredCalibrationSpectrum(whiteMeasuredCalibrationSpectrumAsString);

        var scaledSpectrum = new double[40];
        for (var i = 0; i < 40; i++)
        {
            // A non-positive measured white gives a factor of 0, so that index comes out as 0
            // instead of dividing by zero or flipping sign.
            var scaleFactor = whiteMeasuredCalibrationSpectrum[i] <= 0
                                  ? 0.0
                                  : whiteReferenceSpectrum[i] / whiteMeasuredCalibrationSpectrum[i];
            // Worked example at one index: raw 8000, reference 95 and measured 100 give 8000 ×
            // 0.95 / 100 = 76.
            scaledSpectrum[i] = rawSpectrum[i] * scaleFactor / 100.0;
        }

        return scaledSpectrum;
    }

    private static double[] Scale(
        IReadOnlyList<double> rawSpectrum)
    {
        // Keeps the input length, unlike the corrected path, which always yields 40 values. For
        // example, 8500 becomes 85.
        var spectrumLength = rawSpectrum.Count;
        var scaledSpectrum = new double[spectrumLength];
        for (var i = 0; i < spectrumLength; i++)
        {
            scaledSpectrum[i] = rawSpectrum[i] / 100.0;
        }

        return scaledSpectrum;
    }

    /// <summary>
    /// The spectrum must lie on the nominal format's grid: first wavelength, step and number of
    /// values. Its values are then divided by 100 like the other device spectra (Scale). A
    /// missing spectrum or one on another grid is refused with the wrong-format message;
    /// spectrumName only names the spectrum in the log.
    /// </summary>
    public bool CheckFormatAndScaleSpectrum(Lorvenex.Data.Spectrum spectrum,
                                            SpectrumFormat nominalSpectrumFormat,
                                            string spectrumName,
                                            out double[] spectrumValues,
                                            out string errorMessage)
    {
        spectrumValues = null;

        if (spectrum == null)
        {
            logger.LogError("{0}: no spectrum", spectrumName);
            errorMessage = SpectroLiteralsResx.WRONG_SPECTRUM_FORMAT;
            return false;
        }

        // The (int) casts truncate, so a start of 400.9 or a resolution of 10.5 still matches a
        // format of 400 and 10.
        if ((int)spectrum.StartValue != nominalSpectrumFormat.FirstValue ||
            (int)spectrum.Resolution != nominalSpectrumFormat.Step ||
            spectrum.Items.Count != nominalSpectrumFormat.ValuesCount)
        {
            logger.LogError("{0}: start {1}, resolution {2}, count {3} is not the format {4}/{5}/{6}",
                            spectrumName, spectrum.StartValue, spectrum.Resolution, spectrum.Items.Count,
                            nominalSpectrumFormat.FirstValue, nominalSpectrumFormat.Step,
                            nominalSpectrumFormat.ValuesCount);
            errorMessage = SpectroLiteralsResx.WRONG_SPECTRUM_FORMAT;
            return false;
        }

        // Item values are widened to double before the shared division by 100.
        spectrumValues = Scale(spectrum.Items.Select(item => (double)item.Value).ToList());
        errorMessage = string.Empty;
        return true;
    }

    /// <summary>
    /// Inverse of Scale: 76 becomes 7600 and the length is kept.
    /// </summary>
    public double[] RevertScale(IReadOnlyList<double> rawSpectrum)
    {
        var unscaledSpectrum = new double[rawSpectrum.Count];
        for (var i = 0; i < rawSpectrum.Count; i++)
        {
            unscaledSpectrum[i] = rawSpectrum[i] * 100.0;
        }

        return unscaledSpectrum;
    }

    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public double[] ConvertSpectrumToDeviceFormat(double[] colibriSpectrum,
                                                  SpectrumFormat targetSpectrumFormat)
    {
        // Multiplies by 100 first, so the helper receives values on the unscaled range.
        var selveRaSpectrum = RevertScale(colibriSpectrum);
        return mathematicsService.ConvertSpectrumFormat(
                                                        new ReadOnlyColibriSpectrum(selveRaSpectrum,
                                                                                    SpecularType.Wildcard,
                                                                                    false,
                                                                                    false), targetSpectrumFormat)
                                 .ToArray();
    }

    public double[] ConvertSpectrumToColibriWavelength(double[] realSpectrum,
                                                       SpectrumFormat deviceSpectrumFormat,
                                                       SpectrumFormat targetSpectrumFormat)
    {
        // Divides by 100 before the helper maps the values from the device format to the target
        // format.
        var scaledSpectrum = Scale(realSpectrum);
        return mathematicsService.ConvertSpectrumFormat(scaledSpectrum, deviceSpectrumFormat, targetSpectrumFormat);
    }

    public double[] ConvertSpectrumToColibriWavelength(double[] realSpectrum,
                                                       int wavelength,
                                                       string instrumentType)
    {
        // Each case copies a fixed index range of the input: 16 takes indices 4, 6, ..., 34; 31
        // takes 4 to 34; 36 takes 2 to 37.
        switch (wavelength)
        {
            case 16:
                return CopySpectrum(wavelength, realSpectrum, 4, 34, 2);

            case 31:
                return CopySpectrum(wavelength, realSpectrum, 4, 34, 1);

            case 36:
            {
                var result = CopySpectrum(wavelength, realSpectrum, 2, 37, 1);
                // For this instrument type, the first two outputs (inputs 2 and 3) are overwritten
                // with the third output (input 4).
                if (instrumentType == InstrumentType.SELVERA_100.InstrumentId)
                {
                    result[0]                                        =  result[2];
                    result[1]                                        =  result[2];
                }

                // In every 36-point result, the last three outputs (inputs 35 to 37) are
                // overwritten with output 32, which holds input 34.
                result[33] = result[32];
                result[34] = result[32];
                result[35] = result[32];
                return result;
            }

            default:
                // Any other count throws, so only 16, 31 or 36 are accepted.
                throw new ArgumentOutOfRangeException(nameof(wavelength), wavelength, "unsupported wavelength");
        }
    }

    private static double[] CopySpectrum(int newSpectrumSize, IReadOnlyList<double> inputSpectrum, int from, int to,
                                         int step)
    {
        // newSpectrumSize must equal the number of indices from from to to inclusive at this step.
        // Fewer slots throws IndexOutOfRangeException, more slots leave trailing zeros, and the
        // input must reach index to.
        var newSpectrum   = new double[newSpectrumSize];
        var newSpectrumId = 0;
        for (var selveRaWhiteReferenceId = from;
             selveRaWhiteReferenceId <= to;
             selveRaWhiteReferenceId += step)
        {
            newSpectrum[newSpectrumId++] = inputSpectrum[selveRaWhiteReferenceId];
        }

        return newSpectrum;
    }
}
