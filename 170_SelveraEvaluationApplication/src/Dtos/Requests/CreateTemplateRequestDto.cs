/*
 * Record holding the name and job type for a new template.
 */
using Selvera.Evaluation.Domain.Models.Enumerations;

namespace Selvera.Evaluation.Application.Dtos.Requests;

public record CreateTemplateRequestDto(string TemplateName, JobTypeEnum JobType);
