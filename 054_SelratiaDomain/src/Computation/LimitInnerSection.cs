/*
 * Immutable upper and lower limit with an evaluation index; ToString gives e.g. [2.5;1]_(3) for
 * 2.5, 1 and 3.
 */
namespace Selratia.Domain.Computation;

public class LimitInnerSection(double limitUpper, double limitLower, int limitEvaluationIndex)
{
    public double LimitUpper => limitUpper;

    public double LimitLower => limitLower;

    public int LimitEvaluationIndex => limitEvaluationIndex;

    public override string ToString() => $"[{LimitUpper};{LimitLower}]_({LimitEvaluationIndex})";
}
