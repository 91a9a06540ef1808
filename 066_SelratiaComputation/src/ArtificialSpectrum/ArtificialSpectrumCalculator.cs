using Selratia.Computation.Colorimetry.Implementations;
using Selratia.Computation.Numerics.Optimization;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.ArtificialSpectrum;

/// <summary>
/// Builds smooth artificial spectra for target Lab values: first as a weighted sum of the
/// InitialSpectra (GradientDescentFunctionForSpectraLinearCombination), then, while the colour is
/// still off, by fitting every reflectance value on its own (GradientDescentFunctionWithReflectanceAsParameters).
/// </summary>
public class ArtificialSpectrumCalculator : IArtificialSpectrumCalculator
{
    // The basis spectra lie on the widest supported grid, 380..730 nm in 10 nm steps
    // (SpectrumFormat.NewDefaultMaxRange); SetBeginEndStepSize reads the 31 and 16 formats out of it.
    private const int MasterFirstWavelength = 380;
    private const int MasterStep = 10;
    private const int MasterValuesCount = 36;

    // Same range as GradientDescentFunctionWithReflectanceAsParameters: strictly positive, at most 1.1.
    private const double MinReflectance = 0.00000001;
    private const double MaxReflectance = 1.1;

    // Weighted colour difference below which the linear-combination result is kept as it is.
    private const double RefineThreshold = 0.001;

    // Weights of the illuminants: the first in the list has priority over the others.
    private const double PrimaryWeight = 1.0;
    private const double SecondaryWeight = 0.5;

    /// <summary>
    /// The tree holds no basis spectra, so these are four plain smooth reflectances on the
    /// 380..730 nm / 10 nm grid: flat white, a short-wave (blue) edge falling at 490 nm, a
    /// middle-wave (green) band around 540 nm and a long-wave (red) edge rising at 590 nm.
    /// Weighted sums of them (weights -2..3, clipped afterwards) cover greys and the hue circle.
    /// </summary>
    internal static readonly double[][] InitialSpectra = BuildInitialSpectra();

    private static double[][] BuildInitialSpectra()
    {
        var spectra = new double[4][];
        for (int m = 0; m < spectra.Length; m++)
        {
            spectra[m] = new double[MasterValuesCount];
        }

        for (int i = 0; i < MasterValuesCount; i++)
        {
            double wavelength = MasterFirstWavelength + i * MasterStep;
            spectra[0][i] = 1.0;
            spectra[1][i] = 1.0 / (1.0 + Math.Exp((wavelength - 490.0) / 15.0));
            spectra[2][i] = Math.Exp(-Math.Pow((wavelength - 540.0) / 40.0, 2));
            spectra[3][i] = 1.0 / (1.0 + Math.Exp(-(wavelength - 590.0) / 15.0));
        }

        return spectra;
    }

    /// <summary>
    /// Indices into the 36-value InitialSpectra for a spectrum of spectrumSize values: 36 is
    /// 380..730 nm (all), 31 is 400..700 nm (2..32) and 16 is 400..700 nm in 20 nm steps (every
    /// second of 2..32). end is exclusive.
    /// </summary>
    internal static void SetBeginEndStepSize(int spectrumSize, out int begin, out int end, out int step)
    {
        switch (spectrumSize)
        {
            case 36:
                begin = 0;
                end = 36;
                step = 1;
                return;
            case 31:
                begin = 2;
                end = 33;
                step = 1;
                return;
            case 16:
                begin = 2;
                end = 33;
                step = 2;
                return;
            default:
                throw new ArgumentException($"Not supported spectrum format, number of values: {spectrumSize}.", nameof(spectrumSize));
        }
    }

    /// <summary>
    /// Limits every value to the reflectance range MinReflectance..MaxReflectance, in place.
    /// </summary>
    internal static void ClippingInplace(double[] spectrum)
    {
        for (int i = 0; i < spectrum.Length; i++)
        {
            spectrum[i] = Math.Max(MinReflectance, Math.Min(MaxReflectance, spectrum[i]));
        }
    }

    /// <summary>
    /// L*, a*, b* of the spectrum under the illuminant and observer.
    /// </summary>
    public static double[] LabFromSpectrum(double[] spectrum, StdIlluminant stdIlluminant, StdObserver stdObserver,
        BandpassCorrectedState bandpassCorrected)
    {
        IColorCoordLabCh labCh = ColorCoordinateCalculator.LabChFromSpectrum(spectrum, stdIlluminant, stdObserver, bandpassCorrected);
        return new[] { labCh.L, labCh.a, labCh.b };
    }

    /// <summary>
    /// CIE 1976 colour difference of two L*, a*, b* triples.
    /// </summary>
    public static double DeltaE(double[] lab1, double[] lab2)
    {
        double dL = lab1[0] - lab2[0];
        double da = lab1[1] - lab2[1];
        double db = lab1[2] - lab2[2];
        return Math.Sqrt(dL * dL + da * da + db * db);
    }

    public double[] GetArtificialSpectrum(double cieL, double a, double b, StdIlluminant stdIlluminant, StdObserver stdObserver,
        int numWavelengths, BandpassCorrectedState bandpassCorrected)
    {
        return Fit(new List<double[]> { new[] { cieL, a, b } }, new List<StdIlluminant> { stdIlluminant }, stdObserver,
            numWavelengths, new[] { PrimaryWeight }, false, bandpassCorrected);
    }

    public double[] GetArtificialSpectrum(IColorCoordLabCh color, StdIlluminant stdIlluminant, StdObserver stdObserver,
        SpectrumFormat spectrumFormat, BandpassCorrectedState bandpassCorrected)
    {
        ArgumentNullException.ThrowIfNull(color);
        ArgumentNullException.ThrowIfNull(spectrumFormat);
        return GetArtificialSpectrum(color.L, color.a, color.b, stdIlluminant, stdObserver, spectrumFormat.ValuesCount,
            bandpassCorrected);
    }

    public double[] GetArtificialSpectrum(List<double[]> targetLab, List<StdIlluminant> stdIlluminants, StdObserver stdObserver,
        int numWavelengths, BandpassCorrectedState bandpassCorrected)
    {
        return GetArtificialSpectrum(targetLab, stdIlluminants, stdObserver, numWavelengths, false, bandpassCorrected);
    }

    public double[] GetArtificialSpectrumForceEqualPriority(List<double[]> targetLab, List<StdIlluminant> stdIlluminants,
        StdObserver stdObserver, int numWavelengths, BandpassCorrectedState bandpassCorrected)
    {
        ArgumentNullException.ThrowIfNull(stdIlluminants);
        double[] weights = stdIlluminants.Select(_ => PrimaryWeight).ToArray();
        return Fit(targetLab, stdIlluminants, stdObserver, numWavelengths, weights, false, bandpassCorrected);
    }

    public double[] GetArtificialSpectrum(List<double[]> targetLab, List<StdIlluminant> stdIlluminants, StdObserver stdObserver,
        int numWavelengths, bool forceFirstDeltaZero, BandpassCorrectedState bandpassCorrected)
    {
        ArgumentNullException.ThrowIfNull(stdIlluminants);
        double[] weights = stdIlluminants.Select((_, i) => i == 0 ? PrimaryWeight : SecondaryWeight).ToArray();
        return Fit(targetLab, stdIlluminants, stdObserver, numWavelengths, weights, forceFirstDeltaZero, bandpassCorrected);
    }

    public OverwhiteSpectrum GetArtificialOverwhiteSpectrum(double cieL, double a, double b, StdIlluminant stdIlluminant,
        StdObserver stdObserver, int numWavelengths, BandpassCorrectedState bandpassCorrected)
    {
        // Placeholder metadata as for the other artificial spectra in the tree (empty strings,
        // sequence 1, instrument correction 1); no condition is attached.
        return new OverwhiteSpectrum
        {
            Sequence = 1,
            IlluminationAngle = "",
            DetectionAngle = "",
            XData = "",
            YData = "",
            Info = "",
            Label = "",
            InstrumentCorrection = 1d,
            SpectralData = GetArtificialSpectrum(cieL, a, b, stdIlluminant, stdObserver, numWavelengths, bandpassCorrected),
        };
    }

    public double DeltaEFromSpectrumOneIlluminant(double[] spectrum, StdIlluminant stdIlluminant, StdObserver stdObserver,
        double[] targetLab, BandpassCorrectedState bandpassCorrected)
    {
        return DeltaE(LabFromSpectrum(spectrum, stdIlluminant, stdObserver, bandpassCorrected), targetLab);
    }

    /// <summary>
    /// The fitting functions compute Lab without bandpass correction; the difference the requested
    /// state makes is measured on the result and taken off the targets for the next round.
    /// </summary>
    private static double[] Fit(List<double[]> targetLab, List<StdIlluminant> stdIlluminants, StdObserver stdObserver,
        int numWavelengths, double[] weights, bool forceFirstDeltaZero, BandpassCorrectedState bandpassCorrected)
    {
        ArgumentNullException.ThrowIfNull(targetLab);
        ArgumentNullException.ThrowIfNull(stdIlluminants);
        ArgumentNullException.ThrowIfNull(stdObserver);
        if (stdIlluminants.Count == 0 || targetLab.Count != stdIlluminants.Count)
        {
            throw new ArgumentException("One target Lab value is needed for each illuminant.", nameof(targetLab));
        }

        StdIlluminant[] illuminants = stdIlluminants.ToArray();
        double[][] fitTargets = targetLab.Select(lab => (double[])lab.Clone()).ToArray();
        double[] best = null;
        double bestDeltaE = double.MaxValue;
        for (int round = 0; round < 5; round++)
        {
            double[] spectrum = FitOnce(fitTargets, weights, numWavelengths, stdObserver, illuminants, forceFirstDeltaZero);

            double maxShift = 0;
            double weightedDeltaE = 0;
            for (int i = 0; i < illuminants.Length; i++)
            {
                double[] labRequested = LabFromSpectrum(spectrum, illuminants[i], stdObserver, bandpassCorrected);
                double[] labFitted = LabFromSpectrum(spectrum, illuminants[i], stdObserver, BandpassCorrectedState.Unknown);
                weightedDeltaE += DeltaE(labRequested, targetLab[i]) * weights[i];
                double[] nextTarget = new double[3];
                for (int c = 0; c < 3; c++)
                {
                    nextTarget[c] = targetLab[i][c] - (labRequested[c] - labFitted[c]);
                }

                maxShift = Math.Max(maxShift, DeltaE(nextTarget, fitTargets[i]));
                fitTargets[i] = nextTarget;
            }

            if (weightedDeltaE < bestDeltaE)
            {
                best = spectrum;
                bestDeltaE = weightedDeltaE;
            }

            if (maxShift < RefineThreshold)
            {
                break;
            }
        }

        return best;
    }

    private static double[] FitOnce(double[][] targets, double[] weights, int numWavelengths, StdObserver stdObserver,
        StdIlluminant[] illuminants, bool forceFirstDeltaZero)
    {
        var linearCombination = new GradientDescentFunctionForSpectraLinearCombination(targets, weights, numWavelengths,
            stdObserver, illuminants);
        double[] basisWeights = new GradientDescent(linearCombination).SearchMinimum();
        double[] spectrum = linearCombination.CalculateSpectrumFromParameters(basisWeights);

        // The descent stops once a step gains little, so it is restarted (with fresh step sizes)
        // from its own result while that still lowers the colour difference.
        double energy = linearCombination.CalculateEnergy(basisWeights);
        for (int restart = 0; restart < 20 && energy > RefineThreshold; restart++)
        {
            var reflectanceFit = new GradientDescentFunctionWithReflectanceAsParameters(targets, weights, spectrum,
                stdObserver, illuminants);
            double[] refined = new GradientDescent(reflectanceFit).SearchMinimum();
            double refinedEnergy = reflectanceFit.CalculateEnergy(refined);
            if (refinedEnergy >= energy)
            {
                break;
            }

            spectrum = refined;
            energy = refinedEnergy;
        }

        if (forceFirstDeltaZero && illuminants.Length > 1)
        {
            // A last fit under the first illuminant alone, starting from the compromise, so the first
            // target is met while the others stay close to where the compromise put them.
            var firstOnly = new GradientDescentFunctionWithReflectanceAsParameters(new[] { targets[0] }, new[] { PrimaryWeight },
                spectrum, stdObserver, new[] { illuminants[0] });
            spectrum = new GradientDescent(firstOnly).SearchMinimum();
        }

        return spectrum;
    }
}
