/*
 * Mutable pair of a value and its initial perturbation; both can be reassigned after construction,
 * and neither range nor sign is checked.
 */
namespace Selratia.Icc.Functions.NelderMeadSimplex;

public sealed class SimplexConstant
{
    private double value;
    private double initialPerturbation;

    public SimplexConstant(double value, double initialPerturbation)
    {
        this.value = value;
        this.initialPerturbation = initialPerturbation;
    }

    public double Value
    {
        get => value;
        set => this.value = value;
    }

    public double InitialPerturbation
    {
        get => initialPerturbation;
        set => initialPerturbation = value;
    }
}
