/*
 * Immutable pass/fail settings: strategy and whether job limits override target limits.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;
namespace Selvera.Evaluation.Domain.Models.TemplateAggregate;

public record TemplatePassFailSettings(
    PassFailStrategyEnum PassFailStrategy,
    bool JobLimitsOverrideTargetLimits)
{
}
