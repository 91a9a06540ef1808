/*
 * Maps the domain's custom-property entity type to the library's DTO enum, by member name.
 */
using Selratia.CustomProperties.Abstractions.Enums;
using Selvera.Evaluation.Domain.Models.Enumerations;
using System;

namespace Selvera.Evaluation.Application.Mappers;

public static class CustomPropertyEntityTypeMapper
{
    /// <summary>
    /// Only EvaluationJob and EvaluationTarget are supported. Any other value, including a numeric
    /// value cast outside the enum, throws ArgumentOutOfRangeException.
    /// </summary>
    public static PropertyEntityTypeDtoEnum ToDto(CustomPropertyEntityTypeEnum entityTypeEnum) => entityTypeEnum switch
    {
        CustomPropertyEntityTypeEnum.EvaluationJob => PropertyEntityTypeDtoEnum.EvaluationJob,
        CustomPropertyEntityTypeEnum.EvaluationTarget => PropertyEntityTypeDtoEnum.EvaluationTarget,
        _ => throw new ArgumentOutOfRangeException(nameof(entityTypeEnum), $"Not expected entity type enum value: {entityTypeEnum}")
    };
}
