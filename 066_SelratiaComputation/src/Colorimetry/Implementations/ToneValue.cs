/*
 * Finds a spectrum for any tone level from measured (level, spectrum) pairs. The first pair must
 * be the substrate at level 0, and the last is taken as the full tone. Each entry's density
 * against the substrate is fitted with a Newton interpolation over the levels, which gives the
 * density the target level should have. FindSpectrumForTargetDensity then lets a gradient-descent
 * search scale the full tone's density spectrum to that density, and the spectrum found is
 * returned under the target level.
 */
using Selratia.Computation.Numerics.Optimization;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;

namespace Selratia.Computation.Colorimetry.Implementations;

public class ToneValue : IToneValue
{
    private readonly IDensitometryCalculatorPoco densitometryCalculator;
    private readonly IInterpolationService interpolationService;
    private readonly ISpectrumHelper spectrumHelper;
    private readonly IColibriLoggerSingleton log;

    public ToneValue(
        IInterpolationService interpolationService,
        IDensitometryCalculatorPoco densitometryCalculator,
        ISpectrumHelper spectrumHelper,
        IColibriLoggerSingleton log)
    {
        this.interpolationService = interpolationService;
        this.densitometryCalculator = densitometryCalculator;
        this.spectrumHelper = spectrumHelper;
        this.log = log;
    }

    /// <summary>
    /// When no channel is given, the Status T density of the last entry over the first also yields,
    /// through its out parameter, the channel character used for every later density.
    /// </summary>
    public KeyValuePair<double, double[]> Interpolation(
        IList<KeyValuePair<double, double[]>> breakdownLevelSpectrum,
        double targetBreakdownLevel)
    {
        CheckInput(breakdownLevelSpectrum, targetBreakdownLevel, out _, out var numInterpolationPoints);

        densitometryCalculator.Density(
            breakdownLevelSpectrum[0].Value,
            breakdownLevelSpectrum[numInterpolationPoints - 1].Value,
            "StatusT",
            true,
            out var cmyk);

        return Interpolation(breakdownLevelSpectrum, targetBreakdownLevel, cmyk);
    }

    public KeyValuePair<double, double[]> Interpolation(
        IList<KeyValuePair<double, double[]>> breakdownLevelSpectrum,
        double targetBreakdownLevel,
        char cmyk)
    {
        CheckInput(
            breakdownLevelSpectrum,
            targetBreakdownLevel,
            out var numWavelengths,
            out var numInterpolationPoints);

        // CheckInput has ensured the first entry is at level 0, so its spectrum serves as the
        // substrate.
        var substrateSpectrum = breakdownLevelSpectrum[0].Value;

        GetBreakdownLevelsAndDensities(
            breakdownLevelSpectrum,
            cmyk,
            numInterpolationPoints,
            out var densities,
            out var breakdownLevels);

        // Get resulting density
        var interpolation =
            interpolationService.GetNewtonInterpolation(breakdownLevels, densities);
        // Evaluating the interpolation at the target level gives the density that the returned
        // spectrum must reach.
        var targetDensity = interpolation
            .Interpolate(targetBreakdownLevel); // targetToneValue == targetBreakdownLevel

        // Find the spectrum that belongs to resultingDensity, cmyk filter, and substrate
        var result = FindSpectrumForTargetDensity(
            breakdownLevelSpectrum[numInterpolationPoints - 1].Value,
            cmyk,
            numWavelengths,
            substrateSpectrum,
            targetDensity);

        // The density is recomputed from the found spectrum only to log the remaining mismatch.
        // The spectrum is returned whatever that mismatch is.
        var calculatedDensity = densitometryCalculator.Density(substrateSpectrum, result, "StatusT", cmyk);

        log.DebugFormat(
            "resultDensity: {0}, targetDensity: {1}, difference to targetDensity: {2}",
            calculatedDensity,
            targetDensity,
            Math.Abs(calculatedDensity - targetDensity));

        return new KeyValuePair<double, double[]>(targetBreakdownLevel, result);
    }

    /// <summary>
    /// The full tone's density spectrum over the substrate is handed to DensityOptimizeFunction
    /// together with the channel and the target density. That function rebuilds the spectrum from
    /// the solver's first parameter.
    /// </summary>
    public double[] FindSpectrumForTargetDensity(
        double[] fulltoneSpectrum,
        char cmyk,
        int numWavelengths,
        double[] substrateSpectrum,
        double targetDensity)
    {
        var densitySpectrum = densitometryCalculator.GetDensitySpectrum(
            fulltoneSpectrum,
            substrateSpectrum);

        // minimize function parameters
        var function = new DensityOptimizeFunction(
            cmyk,
            targetDensity,
            substrateSpectrum,
            densitySpectrum,
            densitometryCalculator,
            spectrumHelper,
            log);
        var gradientDescent = new GradientDescent(function);
        var solverResult = gradientDescent.SearchMinimum();

        var factor = solverResult[0];
        var result = function.CurrentSpectrum(factor);

        var resultDensity = densitometryCalculator.Density(substrateSpectrum, result, "StatusT", cmyk);
        log.DebugFormat(
            "factor: {0}; targetDensity: {1};  currentDensity: {2}.",
            factor,
            targetDensity,
            resultDensity);

        return result;
    }

    private void GetBreakdownLevelsAndDensities(
        IList<KeyValuePair<double, double[]>> breakdownLevelSpectrum,
        char cmyk,
        int numInterpolationPoints,
        out double[] densities,
        out double[] breakdownLevels)
    {
        // Entry 0 is the substrate, so its density against itself is the first interpolation node.
        // Every later density is measured against that same substrate.
        breakdownLevels = new double[numInterpolationPoints];
        densities = new double[numInterpolationPoints];

        for (var i = 0; i < breakdownLevels.Length; i++)
        {
            breakdownLevels[i] = breakdownLevelSpectrum[i].Key;
            densities[i] = densitometryCalculator.Density(
                breakdownLevelSpectrum[0].Value,
                breakdownLevelSpectrum[i].Value,
                "StatusT",
                cmyk);
            log.Debug(i + ", " + cmyk + ", " + densities[i]);
        }
    }

    /// <summary>
    /// Rules for every input: the target level and each key lie within 0–100, there are at least
    /// two entries, all spectra have equal length, and the first key is not above 0. Each failure
    /// throws ApplicationException. numWavelengths is taken from the first spectrum.
    /// </summary>
    private static void CheckInput(
        IList<KeyValuePair<double, double[]>> breakdownLevelSpectrum,
        double targetBreakdownLevel,
        out int numWavelengths,
        out int numInterpolationPoints)
    {
        if ((targetBreakdownLevel < 0) || (targetBreakdownLevel > 100))
        {
            throw new ApplicationException("TargetBreakdownLevel not allowed: " + targetBreakdownLevel);
        }

        numInterpolationPoints = breakdownLevelSpectrum.Count;
        if (numInterpolationPoints < 2)
        {
            throw new ApplicationException(
                "Cannot interpolate, not enough KeyValuePair(BreakdownLevel,Spectrum) given. ");
        }

        numWavelengths = breakdownLevelSpectrum[0].Value.Length;
        foreach (var element in breakdownLevelSpectrum)
        {
            if (element.Value.Length != numWavelengths)
            {
                throw new ApplicationException("Unequal spectrum lengths! Please adjust them with SpectrumHelper.");
            }

            if ((element.Key < 0) || (element.Key > 100))
            {
                throw new ApplicationException("BreakdownLevel not allowed: " + element.Key);
            }
        }

        // if first breakdownLevelSpectrum.Key is not 0.0 the densities will be false
        if (breakdownLevelSpectrum[0].Key.GreaterThan(0d))
        {
            throw new ApplicationException("The first breakdownLevel has to be the substrate! (Level 0.0)");
        }
    }
}
