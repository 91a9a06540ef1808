/*
 * Pairs a job type value with the text shown for it.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos;

public record JobTypeDto(
    JobTypeEnum JobType,
    string DisplayText);
