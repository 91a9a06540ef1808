/*
 * Names the two authorization policies that the template controller references.
 */
namespace Selvera.Evaluation.API.Internal.Authorization;

public static class EvaluationAuthorizationPolicies
{
    public const string EditPaintTemplate = "EditPaintTemplate";
    public const string ArchiveEvaluation = "ArchiveEvaluation";
}
