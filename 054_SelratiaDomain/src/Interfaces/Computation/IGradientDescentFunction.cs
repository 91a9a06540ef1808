/*
 * Describes an optimization problem through start parameters, per-parameter bounds, step and
 * tolerance settings, an iteration cap, and an energy function evaluated on a parameter array.
 */
namespace Selratia.Domain.Interfaces.Computation;

public interface IGradientDescentFunction
{
    int MaxIterations { get; }
    double Epsilon { get; }

    double[] InitialParameters { get; }

    double[] ParameterMaximum { get; }
    double[] ParameterMinimum { get; }
    double DeltaX { get; }

    double MaxStepSize { get; }
    double StepSizeAdaptionIncreaseFactor { get; }
    double StepSizeAdaptionDecreaseFactor { get; }

    double CalculateEnergy(double[] parameters);
}
