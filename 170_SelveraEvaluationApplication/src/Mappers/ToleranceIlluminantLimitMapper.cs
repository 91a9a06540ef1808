/*
 * Converts tolerance illuminant limits between domain and DTO form in both directions. Each
 * illuminant/observer and every limit-configuration field is copied one for one, with input order
 * kept. ToDto and FromDto mirror each other, so a field added to one constructor call needs the
 * matching change in the other.
 */
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Mappers;

public static class ToleranceIlluminantLimitMapper
{
    public static IReadOnlyList<ToleranceIlluminantLimitDto> ToDto(
        IReadOnlyList<ToleranceIlluminantLimit> tolerances)
    {
        var result = new List<ToleranceIlluminantLimitDto>();

        // Each inner configuration list is materialized with ToList, so every DTO holds a concrete
        // list rather than a deferred query. Empty input yields an empty read-only list.
        result.AddRange(tolerances.Select(il =>
            new ToleranceIlluminantLimitDto(il.IlluminantObserver,
                il.LimitConfigurations.Select(lc =>
                    new ToleranceIlluminantLimitConfigurationDto(
                        lc.LimitAttributeType, lc.ParentLimitAttributeType,
                        lc.KeyAttributeForJobResult, lc.ManualEditedInnerLimitValues, lc.InnerLimitPercentOfLimit,
                        lc.LimitValue,
                        lc.LowerOuter, lc.LowerInner, lc.UpperInner, lc.UpperOuter, lc.Parameters)).ToList())));

        // AsReadOnly wraps the list, so callers cannot add or remove items through the returned
        // interface.
        return result.AsReadOnly();
    }

    public static IReadOnlyList<ToleranceIlluminantLimit> FromDto(
        IReadOnlyList<ToleranceIlluminantLimitDto> dtos)
    {
        var result = new List<ToleranceIlluminantLimit>();

        result.AddRange(dtos.Select(il =>
            new ToleranceIlluminantLimit(il.IlluminantObserver,
                il.LimitConfigurations.Select(lc =>
                    new ToleranceIlluminantLimitConfiguration(
                        lc.LimitAttributeType, lc.ParentLimitAttributeType,
                        lc.KeyAttributeForJobResult, lc.ManualEditedInnerLimitValues, lc.InnerLimitPercentOfLimit,
                        lc.LimitValue,
                        lc.LowerOuter, lc.LowerInner, lc.UpperInner, lc.UpperOuter, lc.Parameters)).ToList())));

        return result.AsReadOnly();
    }
}
