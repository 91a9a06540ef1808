/*
 * Scores a candidate reflectance against target Lab values, where each optimizer parameter is one
 * spectrum sample itself rather than a mixing weight. The constructor copies the initial spectrum
 * as the start point and bounds each sample between 0.00000001 and 1.1. It also sets a longer,
 * finer search than the linear-combination variant, with 1500 iterations and a step cap of 0.01.
 * CalculateEnergy converts the parameters to Lab under each illuminant and sums the DeltaE to
 * TargetLab[i], scaled by WeightingFactors[i].
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.ArtificialSpectrum;

internal class GradientDescentFunctionWithReflectanceAsParameters : IGradientDescentFunction
{
    public GradientDescentFunctionWithReflectanceAsParameters(double[][] targetLab, double[] weightingFactors,
        double[] initialSpectrum, StdObserver standardObserver, StdIlluminant[] standardIlluminants)
    {
        MaxIterations = 1500;
        Epsilon = 0.0001;
        MaxStepSize = 0.01;
        DeltaX = 0.001;
        NumIlluminants = standardIlluminants.Length;
        SpectrumSize = initialSpectrum.Length;
        InitialParameters = new double[SpectrumSize];
        ParameterMaximum = new double[SpectrumSize];
        ParameterMinimum = new double[SpectrumSize];
        for (int i = 0; i < SpectrumSize; i++)
        {
            // The values are copied into a new array, so later changes to initialSpectrum don't
            // move the start point.
            InitialParameters[i] = initialSpectrum[i];
            ParameterMinimum[i] = 0.00000001;
            ParameterMaximum[i] = 1.1;
        }

        TargetLab = targetLab;
        WeightingFactors = weightingFactors;
        StdObserver = standardObserver;
        StdIlluminants = standardIlluminants;
        StepSizeAdaptionIncreaseFactor = 1.1;
        StepSizeAdaptionDecreaseFactor = 0.9;
    }

    public int MaxIterations { get; set; }
    public double Epsilon { get; set; }
    public double[] InitialParameters { get; set; }
    public double[] ParameterMaximum { get; set; }
    public double[] ParameterMinimum { get; set; }
    public double DeltaX { get; set; }
    public double MaxStepSize { get; set; }
    public double StepSizeAdaptionIncreaseFactor { get; }
    public double StepSizeAdaptionDecreaseFactor { get; }
    public int SpectrumSize { get; set; }

    private StdIlluminant[] StdIlluminants { get; }

    private StdObserver StdObserver { get; }

    private double[][] TargetLab { get; }

    private double[] WeightingFactors { get; }

    public int NumIlluminants { get; set; }

    public double CalculateEnergy(double[] parameters)
    {
        double deltaE = 0;
        for (int i = 0; i < NumIlluminants; i++)
        {
            // The parameters go in directly as the spectrum, and unlike the linear-combination
            // variant nothing in this class clips them first.
            double[] labNew = ArtificialSpectrumCalculator.LabFromSpectrum(parameters, StdIlluminants[i], StdObserver,
                BandpassCorrectedState.Unknown);
            double[] labTarget = TargetLab[i];
            // DeltaEs of 1.5 and 0.5 with weights 1 and 2 give an energy of 1.5 + 1.0 = 2.5.
            deltaE += ArtificialSpectrumCalculator.DeltaE(labNew, labTarget) * WeightingFactors[i];
        }

        return deltaE;
    }
}
