namespace Selratia.Computation.Numerics.SimplexNumUtils.NelderMeadSimplex;

/// <summary>
/// Mutable holder of one parameter's current value and the step used to build the starting simplex.
/// Neither setter checks its input.
/// </summary>
public sealed class SimplexConstant
{
    private double value;
    private double initialPerturbation;
        
    public SimplexConstant(double value, double initialPerturbation)
    {
        this.value = value;
        this.initialPerturbation = initialPerturbation;
    }
        
    #region Accessors

    /// <summary>
    /// The current value of this coefficient. 
    /// </summary>
    public double Value
    {
        get { return value; }
        set { this.value = value; }
    }
        
    /// <summary>
    /// The amount by which to initially vary this constant.
    /// </summary>
    public double InitialPerturbation
    {
        get { return initialPerturbation; }
        set { initialPerturbation = value; }
    }
        
    #endregion Accessors
}
