/*
 * Returns a fixed one-entry list of selectable job types, each paired with its display label.
 */
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Mappers;

public static class JobTypeMapper
{
    public static IReadOnlyList<JobTypeDto> ToJobTypeDtos()
        => [new JobTypeDto(JobTypeEnum.PaintsSingleStandard, "Paints single standard")];
}
