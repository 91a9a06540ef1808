/*
 * Lists the entity kinds that carry custom properties: evaluation jobs and targets.
 */
namespace Selvera.Evaluation.Domain.Models.Enumerations;
public enum CustomPropertyEntityTypeEnum
{
    EvaluationJob,
    EvaluationTarget,
}
