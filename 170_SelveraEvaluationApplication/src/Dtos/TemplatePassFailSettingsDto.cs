/*
 * Pass/fail settings record whose explicit constructor copies both arguments into init-only
 * properties.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

public record TemplatePassFailSettingsDto
{
    public PassFailStrategyEnum PassFailStrategy { get; init; }

    public bool JobLimitsOverrideTargetLimits { get; init; }

    /// <summary>
    /// Construction is positional, and with-expressions can still replace either property because
    /// both setters are init-only.
    /// </summary>
    public TemplatePassFailSettingsDto(PassFailStrategyEnum passFailStrategy, bool jobLimitsOverrideTargetLimits)
    {
        PassFailStrategy = passFailStrategy;
        JobLimitsOverrideTargetLimits = jobLimitsOverrideTargetLimits;
    }
}
