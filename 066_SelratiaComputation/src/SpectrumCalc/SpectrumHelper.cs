namespace Selratia.Computation.SpectrumCalc;

using System.Collections.Generic;
using System.Linq;
using System.Text;
using Selratia.Computation.Numerics.Interpolation;
using Selratia.Computation.SpectrumCalc.Implementations;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Computation;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Spectrometer.Abstractions.Constants;
using FloatingPointExtensions = Selratia.Framework.FloatingPointExtensions;

/// <summary>
/// The spectrum helper.
/// </summary>
public class SpectrumHelper : ISpectrumHelper
{
    private static global::Selratia.Framework.Interfaces.IColibriLogger Log =>
        ServiceLocator.ObjectFactory?.CreateLogger(typeof(SpectrumHelper));

    /// <summary>
    /// The spectrum string to array.
    /// </summary>
    /// <param name="targetFormat">
    /// The target format.
    /// </param>
    /// <param name="spectrumString">
    /// The spectrum string.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    public static double[] SpectrumStringToArray(SpectrumFormat targetFormat, string spectrumString)
    {
        // An empty array is returned as is, before the length is used to pick a format.
        var spectrum = SpectrumStringToArray(spectrumString);
        if (spectrum.Length == 0)
        {
            return spectrum;
        }

        // The source format is inferred from the array length alone, so two grids with the same
        // number of points cannot be told apart here.
        var formatOfCurrent = GetSpectrumFormat(spectrum.Length);
        return ConvertSpectrumFormat(spectrum, formatOfCurrent, targetFormat);
    }

    /// <summary>
    /// The spectrum string to array.
    /// </summary>
    /// <param name="spectrumString">
    /// The spectrum string.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    public static double[] SpectrumStringToArray(string spectrumString)
    {
        return global::Selratia.Framework.EncryptionDecryption.SpectrumEncryptDecrypt.SpectrumStringToArray(spectrumString);
    }

    /// <summary>
    /// The get spectrum format.
    /// </summary>
    /// <param name="data">
    /// The data.
    /// </param>
    /// <returns>
    /// The <see cref="SpectrumFormat"/>.
    /// </returns>
    public static SpectrumFormat GetSpectrumFormat(double[] data)
    {
        return GetSpectrumFormat(data.Length);
    }

    /// <summary>
    /// Creates a Selratia spectrum format by default
    /// </summary>
    /// <param name="numberOfDataPoints">
    /// Number of data points
    /// </param>
    /// <returns>
    /// The <see cref="SpectrumFormat"/>.
    /// </returns>
    public static SpectrumFormat GetSpectrumFormat(int numberOfDataPoints)
    {
        return SpectrumFormat.GetColibriSpectrumFormat(numberOfDataPoints);
    }
    /// <summary>
    /// Fills X-Axis with values according to SpectrumFormat.First/SpectrumFormat.Step
    /// </summary>
    /// <param name="y">
    /// The y.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    public static double[] GetXData(double[] y)
    {
        // An empty input makes the write to x[0] throw IndexOutOfRangeException.
        var n = y.Length;
        var spectrumFormat = GetSpectrumFormat(n);
        var first = spectrumFormat.FirstValue;
        var step = spectrumFormat.Step;

        var x = new double[n];
        x[0] = first;
        for (int i = 1; i < n; i++)
        {
            // Each wavelength is built from the previous one, e.g. first 400 and step 10 give 400,
            // 410, 420 and so on.
            x[i] = x[i - 1] + step;
        }

        return x;
    }

    /// <summary>
    /// Checks whether the first, last and step attributes are well aligned
    /// One can not define a min-max range(400-700nm), a step(20nm) and first/last non-multiple of step
    /// e.g. first 412nm,  last 708nm, and step 20nm.
    /// </summary>
    /// <param name="first">First wavelength</param>
    /// <param name="last">Last wavelength</param>
    /// <param name="step">Step between two wavelengths</param>
    /// <returns>True when alignment is correct</returns>
    public static bool CheckSpectrumFormat(int first, int last, int step)
    {
        // A 20 nm step is accepted only for exactly 400 to 700 nm.
        if (step == 20)
        {
            if (first == 400 && last == 700)
            {
                return true;
            }

            return false;
        }

        if (step != 10 && step != 5)
        {
            return false; // "step can be only 5:10:20"
        }
        
        // For 5 and 10 nm steps the first wavelength must be a multiple of 10, and the range must
        // cover at least 400 to 700 nm.
        if (first % 10 != 0)
        {
            return false;
        }

        if (first <= 400 && last >= 700)
        {
            return true;
        }

        return false; // "first should be less than 400 and last should be greater than 700"
    }

    /// <summary>
    /// The convert spectrum format.
    /// </summary>
    /// <param name="yValues">
    /// The y Values.
    /// </param>
    /// <param name="sourceFormat">
    /// The source format.
    /// </param>
    /// <param name="targetFormat">
    /// The target format.
    /// </param>
    /// <returns>
    /// The <see cref="ReadOnlyColibriSpectrum"/>.
    /// </returns>
    public static ReadOnlyColibriSpectrum ConvertSpectrumFormat(
        ReadOnlyColibriSpectrum yValues,
        SpectrumFormat sourceFormat,
        SpectrumFormat targetFormat)
    {
        return new ReadOnlyColibriSpectrum(
            ConvertSpectrumFormat(
                   yValues.ToArray(),
                   sourceFormat,
                   targetFormat),
            yValues.SpecularType,
            yValues.IsStrengthCorrected,
            yValues.IsInstrumentCorrected);
    }

    /// <summary>
    /// The convert spectrum format.
    /// </summary>
    /// <param name="yValues">
    /// The y Values.
    /// </param>
    /// <param name="sourceFormat">
    /// The source format.
    /// </param>
    /// <param name="targetFormat">
    /// The target format.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    public static double[] ConvertSpectrumFormat(
        IReadOnlyCollection<double> yValues,
        SpectrumFormat sourceFormat,
        SpectrumFormat targetFormat)
    {
        _ = sourceFormat ?? throw new ArgumentNullException(nameof(sourceFormat));
        _ = targetFormat ?? throw new ArgumentNullException(nameof(targetFormat));

        // The wildcard is checked by reference, so only the shared Wildcard instance is rejected.
        if (ReferenceEquals(sourceFormat, SpectrumFormat.Wildcard) ||
            ReferenceEquals(targetFormat, SpectrumFormat.Wildcard))
        {
            throw new InvalidOperationException("Wildcard SpectrumFormat not supported.");
        }

        var inValues = yValues.ToArray();

        // Equal formats return a copy of the input, so callers may change the result without
        // touching the source.
        if (sourceFormat == targetFormat)
        {
            return inValues;
        }

        // When the steps differ, some pairs are first interpolated to a grid with the target step,
        // so that the decimation below can then take exact values.
        if (NeedInterpolation(sourceFormat, targetFormat))
        {
            // Use the spectrum that matches the target step first. From there it is
            // just integer subsampling (bit-for-bit the original values).
            SpectrumFormat intermediateFormat = null;

            // some very special cases
            if (sourceFormat == SpectrumFormat.R4002016 || sourceFormat == SpectrumFormat.R4001031)
            {
                if (targetFormat == SpectrumFormat.R3700583)
                {
                    intermediateFormat = SpectrumFormat.R4000561;
                }
            }
            // These checks run in order, and a later match overwrites intermediateFormat; the
            // source/target pairs are chosen so that at most one applies.
            if (sourceFormat == SpectrumFormat.R3801036 && targetFormat == SpectrumFormat.R3700583)
            {
                intermediateFormat = SpectrumFormat.R3800571;
            }
            if (sourceFormat == SpectrumFormat.R4002016)
            {
                if (targetFormat == SpectrumFormat.R3801036 || targetFormat == SpectrumFormat.R4001031)
                {
                    intermediateFormat = SpectrumFormat.R4001031;
                }
            }
            if (sourceFormat == SpectrumFormat.R3602018)
            {
                if (targetFormat == SpectrumFormat.R3801036
                    || targetFormat == SpectrumFormat.R3601035)
                {
                    intermediateFormat = SpectrumFormat.R3601035;
                }
            }
            if (sourceFormat == SpectrumFormat.R3602020)
            {
                if (targetFormat == SpectrumFormat.R3801036
                    || targetFormat == SpectrumFormat.R3601039)
                {
                    intermediateFormat = SpectrumFormat.R3601039;
                }
            }

            // After this, sourceFormat is the intermediate grid, so the decimation test below runs
            // against it and not against the original grid.
            if (intermediateFormat is not null)
            {
                var result = LagrangeInterpolation.InterpolateSpectrum(inValues, sourceFormat, intermediateFormat);
                if (intermediateFormat == targetFormat)
                {
                    return result;
                }

                inValues = result;
                sourceFormat = intermediateFormat;
            }
        } // stop interpolation

        // Preserve the exact original sample values whenever the target grid is an
        // exact integer subsample/decimation of the source grid.
        // Lagrange only makes sense when sampling OFF-grid (e.g. 1 nm -> 5 nm where the
        // target points do not land on source points); when source and target are both
        // on the same integer-step grid, plain decimation keeps the values bit-for-bit.
        if (targetFormat.Step % sourceFormat.Step == 0
            && (targetFormat.FirstValue - sourceFormat.FirstValue) % targetFormat.Step == 0)
        {
            var targetValuesInOriginal = new double[targetFormat.ValuesCount];
            var sourceIndex = 0;
            // If the target starts later, the start index skips to the matching sample, e.g. a
            // source at 360 nm with 10 nm steps and a target at 400 nm start at index 4.
            if (targetFormat.FirstValue > sourceFormat.FirstValue)
            {
                // If the target starts earlier than the source, sourceIndex stays 0 and the first
                // source value is repeated for the wavelengths below the source range (see the
                // loop below).
                sourceIndex = (targetFormat.FirstValue - sourceFormat.FirstValue) / sourceFormat.Step;
            }

            var decimationStep = targetFormat.Step / sourceFormat.Step;
            // The loop stops when the source runs out, so target points past the source end are
            // left at 0.
            for (var i = 0; i < targetValuesInOriginal.Length && sourceIndex < inValues.Length; i++)
            {
                targetValuesInOriginal[i] = inValues[sourceIndex];

                // The index moves forward only while the target wavelength is inside the source
                // range; the same sample is repeated below FirstValue and at or past LastValue.
                if (targetFormat.FirstValue + (i * targetFormat.Step) >= sourceFormat.FirstValue
                    && targetFormat.FirstValue + (i * targetFormat.Step) < sourceFormat.LastValue)
                {
                    sourceIndex += decimationStep;
                }
            }

            return targetValuesInOriginal;
        }

        return LagrangeInterpolation.InterpolateSpectrum(inValues, sourceFormat, targetFormat);
    }

    /// <summary>
    /// The need interpolation.
    /// </summary>
    /// <param name="sourceFormat">
    /// The source format.
    /// </param>
    /// <param name="targetFormat">
    /// The target format.
    /// </param>
    /// <returns>
    /// The <see cref="bool"/>.
    /// </returns>
    private static bool NeedInterpolation(SpectrumFormat sourceFormat, SpectrumFormat targetFormat)
    {
        // Only the steps are compared; formats with the same step but different ranges use
        // decimation alone.
        return sourceFormat.Step != targetFormat.Step;
    }

    private static double[] ConvertSpectrumFormat(
      IReadOnlyCollection<double> yValues,
      SpectrumFormat targetFormat)
    {
        return ConvertSpectrumFormat(yValues, targetFormat.ValuesCount);
    }

    /// <summary>
    /// Convert spectrum format according to the two parameter above
    /// </summary>
    /// <param name="yValues">
    /// The y Value.
    /// </param>
    /// <param name="targetLength">
    /// The target Length.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    public static double[] ConvertSpectrumFormat(
            IReadOnlyCollection<double> yValues,
       int targetLength)
    {
        if (yValues == null)
        {
            throw new ArgumentNullException(nameof(yValues));
        }

        // Both formats are looked up only by point count, so the length must match a known format.
        return
            ConvertSpectrumFormat(
                yValues,
                SpectrumFormat.GetSpectrumFormatByValuesCount(yValues.Count),
                SpectrumFormat.GetSpectrumFormatByValuesCount(targetLength));
    }

    /// <summary>
    /// Convert spectrum format according to the three parameter above
    /// </summary>
    /// <param name="first">
    /// The first res.
    /// </param>
    /// <param name="step">
    /// The step.
    /// </param>
    /// <param name="noValues">
    /// The no Values.
    /// </param>
    /// <param name="yValues">
    /// The y Value.
    /// </param>
    /// <param name="targetSpectrumFormat">
    /// The target Spectrum Format.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    public static double[] ConvertSpectrumFormat(int first, int step, int noValues, double[] yValues, SpectrumFormat targetSpectrumFormat)
    {
        var sourceSpectrumFormat = SpectrumFormat.GetSpectrumFormat(first, step, noValues);
        return ConvertSpectrumFormat(yValues, sourceSpectrumFormat, targetSpectrumFormat);
    }

    /// <summary>
    /// Takes the given SpectrumFormat and creates the matching wavelength
    /// for an given index i of the array representing the spectra.
    /// </summary>
    /// <param name="targetFormat">
    /// The target Format.
    /// </param>
    /// <param name="i">
    /// Index position in the spectrum array
    /// </param>
    /// <returns>
    /// The <see cref="int"/>.
    /// </returns>
    public static int GetXAt(SpectrumFormat targetFormat, int i)
    {
        // This gives the wavelength at index i, e.g. first 400, step 10 and i 3 give 430.
        return targetFormat.FirstValue + i * targetFormat.Step;
    }

    /// <summary>
    /// The clip.
    /// </summary>
    /// <param name="source">
    /// The source.
    /// </param>
    /// <param name="spectrumType">
    /// The spectrum Type.
    /// </param>
    /// <returns>
    /// The <see cref="double"/>.
    /// </returns>
    public static double Clip(double source, SpectrumType spectrumType)
    {
        // Only transmission values are clamped; every other spectrum type is returned unchanged.
        if (spectrumType != SpectrumType.Transmission)
        {
            return source;
        }

        // The range excludes exactly 0 and 1.
        return Math.Clamp(source, 0.0005, 0.9999);
    }

    /// <summary>
    /// The integrate spectra.
    /// </summary>
    /// <param name="source">
    /// The source.
    /// </param>
    /// <param name="geometryType">
    /// The geometry type.
    /// </param>
    /// <returns>
    /// The <see cref="double[]"/>.
    /// </returns>
    /// <exception cref="ArgumentOutOfRangeException">
    /// </exception>
    public static double[] IntegrateSpectra(double[,] source, GeometryType geometryType)
    {
        // The two circular multi-angle geometries are compared by Code and integrated over all
        // angles; every other geometry takes one row.
        if (geometryType.Code == GeometryType.GEOMETRY_MA3_Circular.Code)
        {
            return MultiAngleIntegrator.IntegrateCm512M3(source);
        }

        if (geometryType.Code == GeometryType.GEOMETRY_MA4_Circular.Code)
        {
            return MultiAngleIntegrator.IntegrateCm508M4(source);
        }

        // was a single-angle measurement
        var angleIndex = geometryType.DefaultSequence - 1;
        // If the geometry asks for an angle that was not measured, the code falls back to row 0
        // rather than throwing.
        if (angleIndex >= source.GetLength(0))
        {
            // consistency in measurement number and angles
            angleIndex = 0; // first measurement is taken as default
        }

        var dataLen = source.GetLength(1);
        var results = new double[dataLen];
        for (var i = 0; i < dataLen; i++)
        {
            results[i] = source[angleIndex, i];
        }

        return results;
    }

    /// <summary>
    /// The source format is inferred from the length before conversion, as in
    /// SpectrumStringToArray.
    /// </summary>
    public static string SpectrumArrayToString(SpectrumFormat targetFormat, double[] sourceSpectrum)
    {
        var formatOfCurrent = GetSpectrumFormat(sourceSpectrum.Length);
        var newSpectrum = ConvertSpectrumFormat(sourceSpectrum, formatOfCurrent, targetFormat);
        var spectrumString = SpectrumArrayToString(newSpectrum);
        return spectrumString;
    }

    /// <summary>
    /// Spectrum array converted to string
    /// </summary>
    /// <param name="convertedSpectrum">
    /// The converted spectrum.
    /// </param>
    /// <returns>
    /// The <see cref="string"/>.
    /// </returns>
    public static string SpectrumArrayToString(double[] convertedSpectrum)
    {
        return global::Selratia.Framework.EncryptionDecryption.SpectrumEncryptDecrypt.SpectrumArrayToString(convertedSpectrum);
    }

    double[] ISpectrumHelper.SpectrumStringToArray(string spectrumString)
    {
        return
            global::Selratia.Framework.EncryptionDecryption.SpectrumEncryptDecrypt.SpectrumStringToArray(
                spectrumString);
    }
    void ISpectrumHelper.MakeNonNaN(double[] doubles, double defValue)
    {
        global::Selratia.Framework.EncryptionDecryption.SpectrumEncryptDecrypt.MakeNonNaN(doubles, defValue);
    }

    string ISpectrumHelper.SpectrumArrayToString(double[] values)
    {
        return SpectrumArrayToString(values);
    }
    SpectrumFormat ISpectrumHelper.GetSpectrumFormat(double[] data)
    {
        return GetSpectrumFormat(data);
    }

    double[] ISpectrumHelper.GetXData(double[] y)
    {
        return GetXData(y);
    }

    double[] ISpectrumHelper.ConvertSpectrumFormat(IReadOnlyCollection<double> yValues, SpectrumFormat sourceFormat, SpectrumFormat targetFormat)
    {
        return ConvertSpectrumFormat(yValues, sourceFormat, targetFormat);
    }
    public ReadOnlyColibriSpectrum ConvertSpectrumFormat(ReadOnlyColibriSpectrum yValues, SpectrumFormat targetFormat)
    {
        return
            new ReadOnlyColibriSpectrum(
                ConvertSpectrumFormat(
                    yValues.ToArray(),
                    targetFormat),
                yValues.SpecularType,
                yValues.IsStrengthCorrected,
                yValues.IsInstrumentCorrected
                );
    }

    double[] ISpectrumHelper.ConvertSpectrumFormat(IReadOnlyCollection<double> yValues, SpectrumFormat targetFormat)
    {
        return ConvertSpectrumFormat(yValues, targetFormat);
    }

    public ReadOnlyColibriSpectrum ConvertSpectrumFormat(ReadOnlyColibriSpectrum yValues, int targetLength)
    {
        return
            new ReadOnlyColibriSpectrum(
                ConvertSpectrumFormat(
                    yValues.ToArray(),
                    targetLength),
                yValues.SpecularType,
                yValues.IsStrengthCorrected,
                yValues.IsInstrumentCorrected);
    }

    double[] ISpectrumHelper.ConvertSpectrumFormat(IReadOnlyCollection<double> yValues, int targetLength)
    {
        return ConvertSpectrumFormat(yValues, targetLength);
    }

    double[] ISpectrumHelper.IntegrateSpectra(double[,] source, GeometryType geometryType)
    {
        return IntegrateSpectra(source, geometryType);
    }

    double ISpectrumHelper.Clip(double source, SpectrumType spectrumType)
    {
        return Clip(source, spectrumType);
    }

    bool ISpectrumHelper.RescaleFromHundred(double[] values)
    {
        return RescaleFromHundred(values);
    }


    /// <summary>
    /// The rescale from hundred.
    /// </summary>
    /// <param name="values">
    /// The values.
    /// </param>
    private static bool RescaleFromHundred(double[] values)
    {
        // The input is scaled in place from percent to 0 to 1. canBeReflection is computed but not
        // returned.
        var canBeTransmission = true;
        var canBeReflection = true;
        for (var i = 0; i < values.Length; i++)
        {
            var initValue = values[i];
            values[i] = values[i] * 0.01;
            canBeReflection = (canBeReflection && initValue < 1);
            // The result is false as soon as any scaled value is above 1, i.e. above 100 percent
            // before scaling.
            if (values[i] > 1)
            {
                canBeTransmission = false;
            }
        }

        return canBeTransmission;
    }

    public double[] ConvertSpectrumToNewFormat(double[] spectralData, SpectrumFormat targetSpectrumFormat)
    {
        if (spectralData == null)
        {
            throw new ArgumentNullException(nameof(spectralData));
        }

        return ConvertSpectrumFormat(
            spectralData,
            SpectrumFormat.GetSpectrumFormatByValuesCount(spectralData.Length),
            targetSpectrumFormat);
    }

    /// <summary>
    /// The convert format.
    /// </summary>
    /// <param name="spectrum">
    /// The spectrum.
    /// </param>
    /// <param name="targetSpectrumFormat">
    /// The target Spectrum Format.
    /// </param>
    /// <returns>
    /// The <see cref="ReadOnlyColibriSpectrum"/>.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    /// </exception>
    /// <exception cref="InvalidOperationException">
    /// </exception>
    public ReadOnlyColibriSpectrum ConvertSpectrumToNewFormat(
        ReadOnlyColibriSpectrum spectrum,
        SpectrumFormat targetSpectrumFormat)
    {
        ArgumentNullException.ThrowIfNull(spectrum);

        return ConvertSpectrumFormat(spectrum, SpectrumFormat.GetSpectrumFormatByValuesCount(spectrum.Count), targetSpectrumFormat);
    }

    public double[] ConvertColibriSpectrumToNewFormat(double[] spectralData, SpectrumFormat targetSpectrumFormat)
    {
        var selratiaFormat = SpectrumFormat.GetColibriSpectrumFormat(spectralData.Length);
        return ConvertSpectrumFormat(spectralData, selratiaFormat, targetSpectrumFormat);
    }

    public string GetDisplayString(IList<double[]> spectra, int decimals, IList<int> desiredWavelengths)
    {
        // Values are shown as percentages with the given number of decimals.
        var numberFormat = "F" + decimals;

        var displayText = new StringBuilder();
        var first = true;
        SpectrumFormat spectrumFormat = null;
        foreach (var spectrum in spectra)
        {
            if (spectrumFormat is null)
            {
                // The format is taken from the first spectrum only, so all spectra are assumed to
                // have the same length.
                spectrumFormat = SpectrumFormat.GetColibriSpectrumFormat(spectrum.Length);
            }

            if (first)
            {
                first = false;
            }
            else
            {
                // Spectra are separated by new lines. Each line holds tab-separated "wavelength
                // nm: value %" entries.
                displayText.Append(System.Environment.NewLine);
            }

            foreach (var wavelength in desiredWavelengths)
            {
                // GetArrayIndex maps a wavelength to an index; a wavelength outside the grid gives
                // an index that can fail on spectrum[index].
                var index = spectrumFormat.GetArrayIndex(wavelength);

                displayText.Append(wavelength).Append("nm").Append(": ").Append(
                    (spectrum[index] * 100).ToString(numberFormat)).Append("%")
                    .Append("\t");
            }
        }

        return displayText.ToString();
    }

    public double[] Average(IList<double[]> spectra)
    {
        Check.ArgumentNullCheck(spectra, nameof(spectra), nameof(this.Average));

        const int above = 1;
        // An empty list gives null.
        if (above > spectra.Count)
        {
            return null;
        }

        if (above == spectra.Count)
        {
            // A single spectrum is returned as the same array, not a copy, and is not checked for
            // null.
            return spectra[0];
        }

        if (null == spectra[0])
        {
            Log?.Error(" Average: spectra[0] is null!!");
            return null;
        }

        var length = spectra[0].Length;

        // Every spectrum is checked for null and for the same length before any summing, so no
        // partial result is built.
        foreach (var spectrum in spectra)
        {
            if (null == spectrum)
            {
                Log?.Error(" Average: null spectrum!!");
                return null;
            }

            if (spectrum.Length != length)
            {
                Log?.Error(" Average: all spectra must have the same length!!");
                return null;
            }
        }

        var result = new double[length];

        for (var i = 0; i < length; i++)
        {
            var sum = 0d;
            foreach (var spectrum in spectra)
            {
                sum += spectrum[i];
            }

            result[i] = sum / spectra.Count;
        }

        return result;
    }

    public static bool CutSpectrum(
                double[] spectrum, SpectrumFormat spectrumFormat, int cutOff)
    {
        Check.ArgumentNullCheck(spectrum, nameof(spectrum), nameof(CutSpectrum));
        Check.ArgumentNullCheck(spectrumFormat, nameof(spectrumFormat), nameof(CutSpectrum));

        if (spectrum.Length < 1)
        {
            Log?.Error(" spectrum is empty");
            return false;
        }

        // The cutoff must lie inside the format range. Otherwise the spectrum is left unchanged
        // and false is returned.
        if (spectrumFormat.FirstValue > cutOff || spectrumFormat.LastValue < cutOff)
        {
            Log?.ErrorFormat("Missmatch between spectrum format {0} and cutoff {1}", new object[] { spectrumFormat, cutOff });
            return false;
        }

        for (var i = 0; i < spectrum.Length; i++)
        {
            // Values up to and including the cutoff wavelength are set to zero in place, e.g. with
            // first 400, step 10 and cutoff 420, indexes 0 to 2 become 0.
            if ((spectrumFormat.FirstValue + (i * spectrumFormat.Step)) > cutOff)
            {
                break;
            }

            spectrum[i] = 0;
        }

        return true;
    }

    /// <summary>
    /// This is evaluated lazily by Select until ToArray runs.
    /// </summary>
    public static double[] ScaleSpectrumValuesFromRange0_100toRange0_1(IEnumerable<double> inputArray)
    {
        var scaledValues = inputArray.Select(x => x / 100.0);

        return scaledValues.ToArray();
    }
}
