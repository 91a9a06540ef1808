/*
 * Flattens per-illuminant tolerances into one row per limit configuration and adds display text
 * for the attribute and the illuminant/observer. For example, two illuminants with three
 * configurations each give six rows, ordered by illuminant and then by configuration. Parameters
 * are not carried into these rows.
 */
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Domain.Models.JobAggregate;
using Selratia.Compute.Abstractions.Enums;

namespace Selvera.Evaluation.Application.Mappers;

public static class ToleranceLimitMapper
{
    public static IReadOnlyList<ToleranceLimitDto> ToDto(
        IReadOnlyList<ToleranceIlluminantLimit> tolerances) =>
        tolerances
            .SelectMany(il => il.LimitConfigurations.Select(lc => new ToleranceLimitDto(
                lc.LimitAttributeType,
                AttributeMapper.GetAttributeDisplayText(lc.LimitAttributeType),
                il.IlluminantObserver,
                IlluminantObserver.FromEnum(il.IlluminantObserver).DisplayName,
                lc.LowerOuter, lc.LowerInner, lc.UpperInner, lc.UpperOuter,
                lc.KeyAttributeForJobResult,
                lc.ManualEditedInnerLimitValues,
                lc.ParentLimitAttributeType,
                lc.InnerLimitPercentOfLimit,
                lc.LimitValue)))
            .ToList();
}
