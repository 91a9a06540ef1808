/*
 * Fits target colors under several illuminants by treating each parameter as the weight of one of
 * ArtificialSpectrumCalculator.InitialSpectra, so a gradient-descent search can look for the mix
 * that matches. CalculateEnergy turns a weight vector into a spectrum through
 * CalculateSpectrumFromParameters. It then converts that spectrum to Lab under each illuminant and
 * sums the DeltaE to the matching TargetLab entry, scaled by that illuminant's weighting factor.
 * The constructor fixes the search settings and the start point. TargetLab and WeightingFactors
 * are indexed by illuminant position, so both need at least as many entries as
 * standardIlluminants.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Computation.ArtificialSpectrum;

internal class GradientDescentFunctionForSpectraLinearCombination : IGradientDescentFunction
{
    public GradientDescentFunctionForSpectraLinearCombination(double[][] targetLab, double[] weightingFactors,
        int spectrumSize, StdObserver standardObserver, StdIlluminant[] standardIlluminants)
    {
        MaxIterations = 300;
        Epsilon = 0.001;
        MaxStepSize = 0.2;
        DeltaX = 0.01;
        NumIlluminants = standardIlluminants.Length;
        SpectrumSize = spectrumSize;
        NumParameters = ArtificialSpectrumCalculator.InitialSpectra.Length;
        InitialParameters = new double[NumParameters];
        ParameterMaximum = new double[NumParameters];
        ParameterMinimum = new double[NumParameters];
        for (int i = 0; i < NumParameters; i++)
        {
            // Every weight starts at 0.5/NumParameters, so the start weights sum to 0.5; with 4
            // base spectra each one starts at 0.125.
            InitialParameters[i] = 0.5 * (1.0 / NumParameters);
            // The range of -2 to 3 lets a weight go negative, so a base spectrum can be subtracted
            // from the mix as well as added.
            ParameterMinimum[i] = -2.0;
            ParameterMaximum[i] = 3;
        }

        TargetLab = targetLab;
        WeightingFactors = weightingFactors;
        StdObserver = standardObserver;
        StdIlluminants = standardIlluminants;
        StepSizeAdaptionIncreaseFactor = 1.1;
        StepSizeAdaptionDecreaseFactor = 0.9;
    }

    public int MaxIterations { get; }
    public double Epsilon { get; }
    public double[] InitialParameters { get; set; }
    public double[] ParameterMaximum { get; set; }
    public double[] ParameterMinimum { get; set; }
    public double DeltaX { get; set; }
    public double MaxStepSize { get; }
    public double StepSizeAdaptionIncreaseFactor { get; }
    public double StepSizeAdaptionDecreaseFactor { get; }

    public int NumParameters { get; }

    public int SpectrumSize { get; }

    public StdIlluminant[] StdIlluminants { get; }
    public StdObserver StdObserver { get; }
    public double[][] TargetLab { get; }
    public double[] WeightingFactors { get; }
    public int NumIlluminants { get; }

    public double CalculateEnergy(double[] parameters)
    {
        // The spectrum is built once and reused for every illuminant, so only the Lab conversion
        // repeats per illuminant.
        double[] spectrum = CalculateSpectrumFromParameters(parameters);
        double[] deltaEs = new double[NumIlluminants];
        for (int i = 0; i < NumIlluminants; i++)
        {
            double[] labNew = ArtificialSpectrumCalculator.LabFromSpectrum(spectrum, StdIlluminants[i], StdObserver,
                BandpassCorrectedState.Unknown);
            double[] labOld = TargetLab[i];
            deltaEs[i] = ArtificialSpectrumCalculator.DeltaE(labNew, labOld);
        }

        double returnValue = 0;
        for (int i = 0; i < NumIlluminants; i++)
        {
            // The result is a weighted sum: DeltaEs of 2 and 1 with weights 0.7 and 0.3 give an
            // energy of 1.7.
            returnValue += deltaEs[i] * WeightingFactors[i];
        }

        return returnValue;
    }

    internal double[] CalculateSpectrumFromParameters(double[] parameters)
    {
        double[] spectrum = new double[SpectrumSize];
        // Only every step-th sample of each base spectrum, from begin up to end, is used; each
        // sample fills one output entry, so that count must not exceed SpectrumSize.
        ArtificialSpectrumCalculator.SetBeginEndStepSize(SpectrumSize, out int begin, out int end, out int step);
        int targetIndex = 0;
        for (int i = begin; i < end; i += step)
        {
            spectrum[targetIndex] = 0;
            for (int m = 0; m < NumParameters; m++)
            {
                spectrum[targetIndex] += parameters[m] * ArtificialSpectrumCalculator.InitialSpectra[m][i];
            }

            targetIndex++;
        }

        // The mixed values pass through ClippingInplace before being returned, so CalculateEnergy
        // scores the clipped spectrum, not the raw weighted sum.
        ArtificialSpectrumCalculator.ClippingInplace(spectrum);
        return spectrum;
    }
}
