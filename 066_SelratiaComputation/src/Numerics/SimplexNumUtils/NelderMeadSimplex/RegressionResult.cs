/*
 * Holds the outcome of a regression: why it stopped, the fitted constants, the final error value
 * and how many evaluations it took. All four are set once in the constructor and exposed through
 * read-only properties.
 */
namespace Selratia.Computation.Numerics.SimplexNumUtils.NelderMeadSimplex;

public sealed class RegressionResult
{
    private readonly TerminationReason _terminationReason;
    private readonly double[] _constants;
    private readonly double _errorValue;
    private readonly int _evaluationCount;
        
    public RegressionResult(TerminationReason terminationReason, double[] constants, double errorValue, int evaluationCount)
    {
        _terminationReason = terminationReason;
        // The array reference is stored as given. Any later change to its elements, whether by the
        // caller or by a reader of Constants, shows up here.
        _constants = constants;
        _errorValue = errorValue;
        _evaluationCount = evaluationCount;
    }

    #region Accessors
    public TerminationReason TerminationReason => _terminationReason;

    /// <summary>
    /// An array of the final constant values that were optimized during the regression step.
    /// </summary>
    public double[] Constants => _constants;

    public double ErrorValue => _errorValue;

    public int EvaluationCount => _evaluationCount;

    #endregion Accessors
}
