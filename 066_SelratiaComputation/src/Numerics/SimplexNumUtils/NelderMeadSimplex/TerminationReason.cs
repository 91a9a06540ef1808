/*
 * Lists three termination reasons: evaluation limit reached, converged, or unspecified.
 */
namespace Selratia.Computation.Numerics.SimplexNumUtils.NelderMeadSimplex
{
    public enum TerminationReason
    {
        MaxFunctionEvaluations,
        Converged,
        Unspecified
    }
}
