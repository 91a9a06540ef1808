/*
 * Finds the level, within a set of level-keyed reference spectra, whose linearly interpolated
 * spectrum best matches a sample's colour. DoCalculation brings every spectrum to a common
 * 31-value layout, sorts the references by level and computes the sample's Lab once. It then hands
 * FitSmartmatch to Mat.Taylor as the function to minimise over one parameter, the level. Each
 * evaluation interpolates a reference spectrum at the trial level with GetSpectrum, converts it to
 * Lab and writes the chosen colour difference into the output array. The fitted level and its
 * difference come back through arrays passed to Taylor.
 */
using Selratia.Computation.Numerics.Optimization;
using Selratia.Compute.Services.Colorimetry;
using Selratia.Domain.Constants;
using Selratia.Domain.Converters;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.Colorimetry.Implementations;

public class SmartmatchUndertoneCalculator : ISmartmatchUndertoneCalculator
{
    /// <summary>
    /// Value count of the internal spectrum layout. GetSpectrum allocates and interpolates exactly
    /// this many values, so every converted spectrum must hold at least this many.
    /// </summary>
    public const int Format = 31;

    private readonly Compute.Abstractions.Common.Colorimetry.Interfaces.IDeltaE2000Calculator deltaE2000Calculator =
        new DeltaE2000Calculator();

    private readonly IStdIlluminantObserverMapper stdIlluminantObserverMapper;

    public SmartmatchUndertoneCalculator(IStdIlluminantObserverMapper stdIlluminantObserverMapper)
    {
        this.stdIlluminantObserverMapper = stdIlluminantObserverMapper;
    }

    public ISmartmatchUndertoneResult DoCalculation(
        double[] sampleSpectrum,
        IDictionary<double, double[]> spectrumCollection,
        double[] kParameters,
        Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE deltaType,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        BandpassCorrectedState bandpassCorrected)
    {
        // Internal format is always Format
        var sampleSpectrumConverted = ConvertSpectrumFormat(sampleSpectrum);

        var spectrumCollectionConverted = new Dictionary<double, double[]>();
        foreach (var spectrumCollectionEntry in spectrumCollection)
        {
            spectrumCollectionConverted.Add(
                spectrumCollectionEntry.Key,
                ConvertSpectrumFormat(spectrumCollectionEntry.Value));
        }

        // GetSpectrum walks the entries in enumeration order and treats neighbours as bracketing
        // levels, so the collection is rebuilt with ascending keys before the fit.
        var spectrumCollectionConvertedOrdered = spectrumCollectionConverted
            .OrderBy(i => i.Key)
            .ToDictionary(i => i.Key, v => v.Value);

        // Get CIELab for sample spectrum
        var sampleXyz = ColorCoordinateCalculator.XYZxyFromSpectrum(
            sampleSpectrumConverted,
            stdIlluminant,
            stdObserver,
            bandpassCorrected);
        var sampleLab = ColorCoordinateCalculator.LabChFromXYZxy(sampleXyz, stdIlluminant, stdObserver,
            bandpassCorrected);

        // Parameters for minimum energy
        var minimumEnergy = new[] { 0d };
        var initialParameters = new[] { 0.005, 0, 0, 0, 0, 0, 0, 0, 0 };
        // Start level for the fit. This array is passed to Taylor, and afterwards its first
        // element is read back as the fitted level.
        var initialValues = new[] { 50d };

        // parameters for MinimumEnergy
        var energy = 0d; // ignored
        var valueMaximum = 0d; // ignored

        // FitSmartmatch takes the trial parameters in its first array and stores the colour
        // difference in the second. minimumEnergy[0] is then reported as the result's delta.
        Mat.Taylor(
            (i, j) => FitSmartmatch(
                i,
                j,
                sampleLab,
                spectrumCollectionConvertedOrdered,
                deltaType,
                kParameters,
                stdIlluminant,
                stdObserver,
                bandpassCorrected),
            initialValues,
            initialParameters,
            null,
            null,
            minimumEnergy,
            ref energy,
            20,
            1,
            8,
            ref valueMaximum);

        var smartmatchLevel = initialValues[0];

        return new SmartmatchUndertoneResult(minimumEnergy[0], smartmatchLevel);
    }

    /// <summary>
    /// Builds the reference spectrum for targetLevel by linear interpolation between two adjacent
    /// entries of the ascending collection. When the level lies outside the keys, it extrapolates
    /// from the first or last pair. Fewer than two entries cannot form a pair and throw.
    /// </summary>
    private static double[] GetSpectrum(double targetLevel, IDictionary<double, double[]> spectrumCollection)
    {
        // Check length of spectrum collection
        if (spectrumCollection.Count < 2)
        {
            throw new ApplicationException(
                "Smartmatch undertone calculation called with insufficient parameters");
        }

        // Find 2 spectra around targetLevel
        var spectrum = new double[Format];
            
        IEnumerator<KeyValuePair<double, double[]>> lowerKeyvaluepair = spectrumCollection.GetEnumerator();
        IEnumerator<KeyValuePair<double, double[]>> upperKeyvaluepair = spectrumCollection.GetEnumerator();
            
        lowerKeyvaluepair.MoveNext();
        var lowerLevel = lowerKeyvaluepair.Current.Key;
            
        // The upper enumerator starts one entry ahead, so lower and upper always form an adjacent
        // pair.
        upperKeyvaluepair.MoveNext();
        upperKeyvaluepair.MoveNext();
        var upperLevel = upperKeyvaluepair.Current.Key;
            
        do
        {
            lowerLevel = lowerKeyvaluepair.Current.Key;
            upperLevel = upperKeyvaluepair.Current.Key;
            // Both clauses together reduce to targetLevel <= upper key, so the first pair whose
            // upper key reaches the target is kept. If no key reaches it, the loop ends with the
            // last pair still held in lowerLevel and upperLevel, and the spectrum is extrapolated
            // beyond it.
            if ((targetLevel <= lowerKeyvaluepair.Current.Key) &&
                (targetLevel <= upperKeyvaluepair.Current.Key) ||
                (targetLevel > lowerKeyvaluepair.Current.Key) &&
                (targetLevel <= upperKeyvaluepair.Current.Key))
            {
                break;
            }

            lowerKeyvaluepair.MoveNext();
        }
        while (upperKeyvaluepair.MoveNext());

        // Interpolate spectra
        var formatted2 = spectrumCollection[upperLevel];
        var formatted1 = spectrumCollection[lowerLevel];
            
        for (var j = 0; j < Format; j++)
        {
            {
                var y2 = formatted2[j];
                var y1 = formatted1[j];
                // Dictionary keys are distinct, so the slope never divides by zero. Example:
                // levels 0 and 50 with values 0.2 and 0.6 give m = 0.008 and b = 0.2, so target 25
                // gives 0.4.
                var m = (y2 - y1) / (upperLevel - lowerLevel);
                var b = y1 - (m * lowerLevel);
                var y = targetLevel;
                spectrum[j] = m * y + b;
            }
        }

        lowerKeyvaluepair.Dispose();
        upperKeyvaluepair.Dispose();

        return spectrum;
    }

    /// <summary>
    /// Objective for the fit. x[0] is the trial level, and f[0] receives the colour difference
    /// between the interpolated reference and the sample under the requested formula.
    /// </summary>
    private void FitSmartmatch(
        double[] x,
        double[] f,
        IColorCoordLabCh sampleCoordinates,
        IDictionary<double, double[]> spectrumCollection,
        Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE deltaType,
        double[] kParameters,
        StdIlluminant stdIlluminant,
        StdObserver stdObserver,
        BandpassCorrectedState bandpassCorrected)
    {
        var interpolatedSpectrum = GetSpectrum(x[0], spectrumCollection);

        var referenceXyz = ColorCoordinateCalculator.XYZxyFromSpectrum(
            interpolatedSpectrum,
            stdIlluminant,
            stdObserver,
            bandpassCorrected);
        var referenceLab = ColorCoordinateCalculator.LabChFromXYZxy(
            referenceXyz,
            stdIlluminant,
            stdObserver,
            bandpassCorrected);

        double deltaE;

        // The compute-side illuminant/observer is used only by the CIEDE2000 branch, which takes
        // DTOs instead of the domain coordinates.
        var illuminantObserver = StdIlluminantObserver.TryFromIllAndObs(stdIlluminant, stdObserver);
        var computeIlluminantObserver = stdIlluminantObserverMapper.ToCompute(illuminantObserver);

        // CMC reads two weights from kParameters, while CIE94 and CIEDE2000 read three. Any other
        // delta type uses the plain CIELab difference without weights.
        switch (deltaType)
        {
            case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.CMC:
                deltaE = DeltaECmcCalculator.CalcCmc(
                    referenceLab,
                    sampleCoordinates,
                    kParameters[0],
                    kParameters[1]).DeltaCMC;
                break;

            case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E94:
                deltaE = DeltaE94Calculator.CalcE94(
                    referenceLab,
                    sampleCoordinates,
                    kParameters[0],
                    kParameters[1],
                    kParameters[2]).DeltaE94;
                break;

            case Specify.Infrastructure.Persistence.Entities.Enums.DELTA_TYPE.E2000:
                deltaE = deltaE2000Calculator.Calculate(
                    referenceLab.ToLabChDto(computeIlluminantObserver),
                    sampleCoordinates.ToLabChDto(computeIlluminantObserver),
                    kParameters[0],
                    kParameters[1],
                    kParameters[2]).DeltaE2000;
                break;

            default:
                deltaE = ColorDifferenceCalculator.DeltaCieLab(referenceLab, sampleCoordinates);
                break;
        }

        f[0] = deltaE;
    }

    /// <summary>
    /// Brings a spectrum to the R4001031 layout. An input of R3601043 length is first resampled to
    /// the R4001031 value count, and the result is then converted from whatever format its length
    /// identifies.
    /// </summary>
    private static double[] ConvertSpectrumFormat(double[] sampleSpectrumIn)
    {
        var spectrumToConvert = sampleSpectrumIn.Length == SpectrumFormat.R3601043.ValuesCount
            ? SpectrumCalc.SpectrumHelper.ConvertSpectrumFormat(
                sampleSpectrumIn,
                SpectrumFormat.R4001031.ValuesCount)
            : sampleSpectrumIn;

        return SpectrumCalc.SpectrumHelper.ConvertSpectrumFormat(
            spectrumToConvert,
            SpectrumCalc.SpectrumHelper.GetSpectrumFormat(spectrumToConvert),
            SpectrumFormat.R4001031);
    }
}
