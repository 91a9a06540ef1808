/*
 * Holds four values fixed at construction: a stop reason, an optional array of constants, an error
 * value and an evaluation count, each exposed read-only.
 */
namespace Selratia.Icc.Functions.NelderMeadSimplex;

public sealed class RegressionResult
{
    private readonly TerminationReason _terminationReason;
    private readonly double[]? _constants;
    private readonly double _errorValue;
    private readonly int _evaluationCount;

    public RegressionResult(
        TerminationReason terminationReason,
        double[]? constants,
        double errorValue,
        int evaluationCount)
    {
        _terminationReason = terminationReason;
        _constants = constants;
        _errorValue = errorValue;
        _evaluationCount = evaluationCount;
    }

    public TerminationReason TerminationReason => _terminationReason;

    /// <summary>
    /// The stored array reference is handed out as is, so a caller that changes its elements
    /// changes what this result reports.
    /// </summary>
    public double[]? Constants => _constants;

    public double ErrorValue => _errorValue;

    public int EvaluationCount => _evaluationCount;
}
