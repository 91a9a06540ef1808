/*
 * Members take implicit values 0, 1 and 2, so default(TerminationReason) is
 * MaxFunctionEvaluations.
 */
namespace Selratia.Icc.Functions.NelderMeadSimplex;

public enum TerminationReason
{
    MaxFunctionEvaluations,
    Converged,
    Unspecified
}
