/*
 * Response record wrapping a single TemplateDto.
 */
using Selvera.Evaluation.Domain.Models;

namespace Selvera.Evaluation.Application.Dtos.Responses;

public record UpdateTemplateResponseDto(TemplateDto Template);
