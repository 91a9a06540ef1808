/*
 * Pairs an illuminant/observer with the limit configurations that apply to it.
 */
namespace Selvera.Evaluation.Application.Dtos;

public record TemplateIlluminantLimitDto(
    IlluminantObserverDto IlluminantObserver,
    IReadOnlyList<TemplateIlluminantLimitConfigurationDto> LimitConfigurations);
