using System;
using Selratia.Computation.Numerics.Optimization;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Framework.Interfaces;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Computation.Colorimetry.Implementations;

using System.Collections.Generic;

/// <summary>
/// implements the algorithm which calculates a spectrum with a percentage of one color which 
/// provides a tvi value as requested by the user
/// </summary>
public class BreakdownForTviGenerator : IBreakdownForTviGenerator
{
    #region Constructor
    private readonly IColibriLoggerSingleton logger;
    private readonly IToneValue toneValue;
    private readonly IDensitometryCalculatorPoco densitometryCalculator;

    /// <summary>
    /// Initializes a new instance of the <see cref="BreakdownForTviGenerator"/> class.
    /// </summary>
    /// <param name="logger"></param>
    /// <param name="densitometryCalculator"></param>
    /// <param name="toneValue"></param>
    public BreakdownForTviGenerator(IColibriLoggerSingleton logger, IDensitometryCalculatorPoco densitometryCalculator, IToneValue toneValue)
    {
        this.logger = logger;
        this.toneValue = toneValue;
        this.densitometryCalculator = densitometryCalculator;
    }

    #endregion Constructor
    #region IMPLEMENTATION

    /// <summary>
    /// An Optimization function for the Basin-Hopping algorithm (used by the class FindTargetSpectrum).
    /// </summary>
    private class BreakdownForTviOptimizationFunction : IGradientDescentFunction
    {
        /// <summary>
        /// The properties from MaxIterations to StepSizeAdaptionDecreaseFactor are the optimiser
        /// settings, read through IGradientDescentFunction.
        /// </summary>
        public int MaxIterations { get; }
        public double Epsilon { get; }
        public double[] InitialParameters { get; }
        public double[] ParameterMaximum { get; }
        public double[] ParameterMinimum { get; }
        public double DeltaX { get; }
        public double MaxStepSize { get; }
        public double StepSizeAdaptionIncreaseFactor { get; }
        public double StepSizeAdaptionDecreaseFactor { get; }

        private double[] SubstrateSpectrum { get; }
        private double[] FulltoneSpectrum { get; }
        private IDensitometryCalculatorPoco DensitometryCalculator { get; }
        private IColibriLogger Logger { get; }
        private double TargetTvi { get; }
        private double BreakdownLevelPercent { get; }

        public BreakdownForTviOptimizationFunction(
            double maxStepSize,
            double deltaX,
            double[] parameterMinimum,
            double[] parameterMaximum,
            double[] initialParameters,
            double epsilon,
            int maxIterations,
            double[] substrateSpectrum,
            double[] fulltoneSpectrum,
            IDensitometryCalculatorPoco densitometryCalculator,
            double targetTvi,
            double breakdownLevelPercent,
            IColibriLogger logger,
            double stepSizeAdaptionIncreaseFactor,
            double stepSizeAdaptionDecreaseFactor)
        {
            var dimensions = initialParameters.Length;
            // All three parameter arrays must have the same length, since they are read per
            // dimension.
            if (dimensions != parameterMinimum.Length || dimensions != parameterMaximum.Length)
            {
                throw new ArgumentException("Inconsistent number of parameters!");
            }

            this.MaxStepSize = maxStepSize;
            this.DeltaX = deltaX;
            this.ParameterMinimum = parameterMinimum;
            this.ParameterMaximum = parameterMaximum;
            this.InitialParameters = initialParameters;
            this.Epsilon = epsilon;
            this.MaxIterations = maxIterations;

            this.SubstrateSpectrum = substrateSpectrum;
            this.FulltoneSpectrum = fulltoneSpectrum;
            this.DensitometryCalculator = densitometryCalculator;
            this.TargetTvi = targetTvi;
            this.BreakdownLevelPercent = breakdownLevelPercent;
            this.Logger = logger;
            this.StepSizeAdaptionIncreaseFactor = stepSizeAdaptionIncreaseFactor;
            this.StepSizeAdaptionDecreaseFactor = stepSizeAdaptionDecreaseFactor;
        }

        public double CalculateEnergy(double[] parameters)
        {
            char outCmyk;
            // The candidate spectrum is passed as parameters, and the fulltone spectrum serves as
            // both fulltone arguments.
            var currentTvi = this.DensitometryCalculator.DotGain(
                this.SubstrateSpectrum,
                this.FulltoneSpectrum,
                this.FulltoneSpectrum,
                parameters,
                this.BreakdownLevelPercent,
                "StatusT",
                true,
                out outCmyk);

            var delta = this.TargetTvi - currentTvi;

            if (Logger.IsDebugEnabled)
            {
                this.Logger.DebugFormat("Target {0} ; Current {1} ; Delta {2} ; outCmyk: {3}", this.TargetTvi, currentTvi, delta, outCmyk);
            }

            // The squared error gives a minimum of zero at the target TVI and is never negative,
            // whichever way the miss goes.
            return Math.Pow(delta, 2);
        }
    }

    /// <summary>
    /// Generates List of spectra whose breakdowns meet the targetTviValues at targetBreakdownLevels.
    /// See IBreakdownForTviGenerator.
    /// </summary>
    public IList<Tuple<double, double, double[]>> GenerateBreakdowns(
        double[] fulltoneSpectrum, 
        double[] substrateSpectrum, 
        IList<double> targetTviValues, 
        IList<double> targetBreakdownLevels)
    {
        // Perform input check
        CheckInput(fulltoneSpectrum, substrateSpectrum, targetTviValues, targetBreakdownLevels,
            out var numTargetBreakdowns, out var numWavelengths);

        // List to be returned
        List<Tuple<double, double, double[]>> breakdownProperties = new List<Tuple<double, double, double[]>>();

        // The colour region is taken once from the fulltone and used for every density and
        // spectrum search.
        char fulltoneCmykRegion = this.densitometryCalculator.CmykRegion(fulltoneSpectrum);
        for (Int32 count = 0; count < numTargetBreakdowns; count++)
        {
            var targetBreakdownLevel = targetBreakdownLevels[count];
            var targetTvi = targetTviValues[count];

            var targetDensity = this.GetTargetDensity(fulltoneSpectrum, substrateSpectrum, targetBreakdownLevel, targetTvi, fulltoneCmykRegion);

            var initialSampleSpectrum =
                this.toneValue.FindSpectrumForTargetDensity(fulltoneSpectrum,
                    fulltoneCmykRegion,
                    numWavelengths,
                    substrateSpectrum,
                    targetDensity);

            var currentDensity = this.GetDensity(substrateSpectrum, initialSampleSpectrum, fulltoneCmykRegion);
            logger.DebugFormat("targetDensity: {0} ;  currentDensity: {1}", targetDensity,
                currentDensity);

            var currentTvi = this.CalculateTvi(fulltoneSpectrum, substrateSpectrum, targetBreakdownLevel, initialSampleSpectrum);

            var tviDifference = Math.Abs(targetTvi - currentTvi);
            logger.DebugFormat("targetBreakdownLevel: {0} ;  targetTvi: {1} ;  currentTvi: {2} ;  delta: {3}", targetBreakdownLevel, targetTvi,
                currentTvi, tviDifference);


            // The first-guess spectrum is kept unless the optimiser does better.
            var breakdownProperty = new Tuple<double, double, double[]>(targetBreakdownLevel, currentTvi, initialSampleSpectrum);

            // Optimisation runs only when the TVI misses by more than 0.005.
            if (tviDifference > 0.005)
            {
                logger.DebugFormat("tviDifference too large: {0} ; start improvement algorithm.", tviDifference);
                var improvedSpectrum = FindTargetSpectrum(fulltoneSpectrum, substrateSpectrum, initialSampleSpectrum, targetTvi,
                    targetBreakdownLevel);

                var currentDensityImprovedSpectrum = this.GetDensity(substrateSpectrum, improvedSpectrum, fulltoneCmykRegion);
                logger.DebugFormat("After improvement: targetDensity: {0} ;  newCurrentDensity: {1} ;  delta: {2}", targetDensity,
                    currentDensityImprovedSpectrum, Math.Abs(targetDensity - currentDensityImprovedSpectrum));

                var newTvi = this.CalculateTvi(fulltoneSpectrum, substrateSpectrum, targetBreakdownLevel, improvedSpectrum);
                logger.DebugFormat("targetBreakdownLevel: {0} ;  targetTvi: {1} ;  newCurrentTvi: {2} ;",
                    targetBreakdownLevel, targetTvi, newTvi);

                var newTviDifference = Math.Abs(targetTvi - newTvi);
                // The improved spectrum replaces the first guess only if it gets strictly closer
                // to the target TVI.
                if (newTviDifference < tviDifference)
                {
                    logger.DebugFormat("Improving was successful. newTviDifference '{0}' < tviDifference {1} ",
                        newTviDifference, tviDifference);
                    breakdownProperty = new Tuple<double, double, double[]>(targetBreakdownLevel, newTvi, improvedSpectrum);
                }
                else
                {
                    logger.DebugFormat("Improving was not successful. newTviDifference '{0}' < tviDifference {1}",
                        newTviDifference, tviDifference);
                }
            }

            breakdownProperties.Add(breakdownProperty);
        }

        return breakdownProperties;
    }

    /// <summary>
    /// Calculates the target density of the sample.
    /// </summary>
    /// <param name="fulltoneSampleSpectrum"></param>
    /// <param name="substrateSpectrum"></param>
    /// <param name="targetBreakdownLevel"></param>
    /// <param name="targetTvi"></param>
    /// <param name="cmyk"></param>
    /// <returns></returns>
    private double GetTargetDensity(double[] fulltoneSampleSpectrum, double[] substrateSpectrum, double targetBreakdownLevel, double targetTvi, char cmyk)
    {
        return GetTargetDensity(this.densitometryCalculator.Density(substrateSpectrum, fulltoneSampleSpectrum, "StatusT", cmyk), targetBreakdownLevel, targetTvi);
    }

    /// <summary>
    /// Calculates the target density of the sample.
    /// </summary>
    /// <remarks>
    /// Example: suppose the sample is a halftone in which fulltone has a breakdown of 45% (percent area covered).
    /// If we want TVI to be the result of adding 10% additional fulltone, then 45%+10% = 55% should be used in computing
    /// the target density of the sample.  Thus, the target density of the sample would be:
    /// -log10 (1 - (0.45 + 0.10)*(1 - 10^(-densityPm))),
    /// where densityPm is the density of fulltone alone.
    /// </remarks>
    /// <param name="densityFulltoneSample"></param>
    /// <param name="targetBreakdownLevel"></param>
    /// <param name="targetTvi"></param>
    /// <returns></returns>
    public static double GetTargetDensity(double densityFulltoneSample, double targetBreakdownLevel, double targetTvi)
    {
        // Murray–Davies solved for density with coverage plus TVI; for example density 1.0, 45%
        // and 10% give -log10(1 − 0.55·0.9) ≈ 0.297. Once the coverage sum reaches 100% the log
        // argument is no longer positive.
        return -Math.Log10(1 - ((targetBreakdownLevel + targetTvi) / 100.0) * (1 - Math.Pow(10.0, -densityFulltoneSample)));
    }

    /// <summary>
    /// Gets density of a spectrum.
    /// </summary>
    /// <param name="substrateSpectrum"></param>
    /// <param name="sampleSpectrum"></param>
    /// <param name="cmyk"></param>
    /// <returns></returns>
    private double GetDensity(double[] substrateSpectrum, double[] sampleSpectrum, char cmyk)
    {
        return this.densitometryCalculator.Density(substrateSpectrum, sampleSpectrum, "StatusT", cmyk);
    }

    /// <summary>
    /// Calculates the tone value increase (TVI) of the sample spectrum at the target breakdown level.
    /// </summary>
    /// <param name="fulltoneSpectrum"></param>
    /// <param name="substrateSpectrum"></param>
    /// <param name="targetBreakdownLevel"></param>
    /// <param name="minParams"></param>
    /// <returns></returns>
    private double CalculateTvi(double[] fulltoneSpectrum, double[] substrateSpectrum, double targetBreakdownLevel, double[] minParams)
    {
        return this.densitometryCalculator.DotGain(substrateSpectrum, fulltoneSpectrum, fulltoneSpectrum,
            minParams, targetBreakdownLevel,
            "StatusT", true, out _);
    }

    /// <summary>
    /// Searches a spectrum close to the initial spectrum whose TVI meets the target TVI.
    /// </summary>
    /// <param name="fulltoneSpectrum"></param>
    /// <param name="substrateSpectrum"></param>
    /// <param name="initialSpectrum"></param>
    /// <param name="targetTvi"></param>
    /// <param name="targetBreakdownLevel"></param>
    /// <returns></returns>
    private double[] FindTargetSpectrum(double[] fulltoneSpectrum, double[] substrateSpectrum,
        double[] initialSpectrum, double targetTvi,
        double targetBreakdownLevel)
    {
        // Number of dimensions
        int numDims = initialSpectrum.Length;

        // Set minimum and maximum parameter boundary for each dimension
        double[] paraMin = new double[numDims];
        double[] paraMax = new double[numDims];
        for (Int32 counter = 0; counter < numDims; counter++)
        {
            // Each spectral value is kept within reflectance 0 to 1 during the search.
            paraMin[counter] = 0.0;
            paraMax[counter] = 1.0;
        }

        // Intialize search function
        var basinHopping = new BasinHopping(
            new BreakdownForTviOptimizationFunction(
                0.010, // MaxStepSize
                0.0001, // deltaX
                paraMin,
                paraMax,
                initialSpectrum, // initialParameters
                0.001, // epsilon
                150, // maxIterations,
                substrateSpectrum,
                fulltoneSpectrum,
                this.densitometryCalculator,
                targetTvi,
                targetBreakdownLevel,
                logger,
                1.2, // StepSizeAdaptionIncreaseFactor
                0.5), // StepSizeAdaptionDecreaseFactor
            200, // iterations
            0.010 //stepSize
        );

        // The search starts from the initial spectrum, so the result stays close to it.
        return basinHopping.SearchMinimum();
    }

    /// <summary>
    /// Ensures that input is checked properly.
    /// </summary>
    /// <param name="fulltoneSpectrum"></param>
    /// <param name="substrateSpectrum"></param>
    /// <param name="targetTviValues"></param>
    /// <param name="targetBreakdownLevels"></param>
    /// <param name="numTargetBreakdowns"></param>
    /// <param name="numWavelengths"></param>
    private static void CheckInput(double[] fulltoneSpectrum, double[] substrateSpectrum, IList<double> targetTviValues, IList<double> targetBreakdownLevels, out int numTargetBreakdowns, out int numWavelengths)
    {
        if (fulltoneSpectrum == null || substrateSpectrum == null || targetTviValues == null ||
            targetBreakdownLevels == null)
        {
            throw new ArgumentException(
                "fulltoneSpectrum == null || substrateSpectrum == null || targetTviValues == null || targetBreakdownLevels == null");
        }

        // This is the substrate length, whatever the variable name says.
        var numWavelengthsFulltone = substrateSpectrum.Length;
        numWavelengths = fulltoneSpectrum.Length;

        if (numWavelengths != numWavelengthsFulltone)
        {
            throw new ArgumentException("fulltoneSpectrum.Length != substrateSpectrum.Length");
        }

        var numTargetTvis = targetTviValues.Count;
        numTargetBreakdowns = targetBreakdownLevels.Count;

        if (numTargetTvis != numTargetBreakdowns)
        {
            throw new ArgumentException("targetTviValues.Count != targetBreakdownLevels.Count");
        }

        // Empty lists are rejected with a different exception type than the other checks.
        if (targetTviValues.Count == 0)
        {
            throw new ApplicationException("targetTviValues.Count == 0");
        }
    }
    #endregion IMPLEMENTATION
}
