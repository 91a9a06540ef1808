using System;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework;

namespace Selratia.Computation.Colorimetry.Implementations;

/// <summary>
/// Gradient descent function with one parameter, the factor the solid density spectrum is scaled
/// by; the energy is the squared difference between the Status T density of the resulting
/// spectrum in the cmyk channel and the target density.
/// </summary>
internal class DensityOptimizeFunction : IGradientDescentFunction
{
    private readonly char cmyk;
    private readonly double targetDensity;
    private readonly double[] substrateSpectrum;
    private readonly double[] densitySpectrum;
    private readonly IDensitometryCalculatorPoco densitometryCalculator;
    private readonly IColibriLoggerSingleton log;

    public DensityOptimizeFunction(
        char cmyk,
        double targetDensity,
        double[] substrateSpectrum,
        double[] densitySpectrum,
        IDensitometryCalculatorPoco densitometryCalculator,
        ISpectrumHelper spectrumHelper,
        IColibriLoggerSingleton log)
    {
        this.cmyk = cmyk;
        this.targetDensity = targetDensity;
        this.substrateSpectrum = substrateSpectrum;
        this.densitySpectrum = densitySpectrum;
        this.densitometryCalculator = densitometryCalculator;
        this.log = log;

        MaxIterations = 1000;
        Epsilon = 0.000001;
        MaxStepSize = 0.1;
        DeltaX = 0.001;
        InitialParameters = [1.0];
        ParameterMinimum = [0.0];
        ParameterMaximum = [10.0];
        StepSizeAdaptionIncreaseFactor = 1.1;
        StepSizeAdaptionDecreaseFactor = 0.9;
    }

    public int MaxIterations { get; }
    public double Epsilon { get; }
    public double[] InitialParameters { get; }
    public double[] ParameterMaximum { get; }
    public double[] ParameterMinimum { get; }
    public double DeltaX { get; }
    public double MaxStepSize { get; }
    public double StepSizeAdaptionIncreaseFactor { get; }
    public double StepSizeAdaptionDecreaseFactor { get; }

    /// <summary>
    /// The reflectance spectrum whose density spectrum is the solid one scaled by factor.
    /// </summary>
    public double[] CurrentSpectrum(double factor)
    {
        var scaled = new double[densitySpectrum.Length];
        for (var i = 0; i < scaled.Length; i++)
        {
            scaled[i] = densitySpectrum[i] * factor;
        }

        return densitometryCalculator.GetSampleSpectrum(scaled, substrateSpectrum);
    }

    public double CalculateEnergy(double[] parameters)
    {
        var density = densitometryCalculator.Density(substrateSpectrum, CurrentSpectrum(parameters[0]), "StatusT", cmyk);
        return Math.Pow(density - targetDensity, 2);
    }
}
