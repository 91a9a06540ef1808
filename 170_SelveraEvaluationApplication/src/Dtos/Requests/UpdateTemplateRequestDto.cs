/*
 * Request wrapping the template data to update in a single TemplateDto.
 */
namespace Selvera.Evaluation.Application.Dtos.Requests
{
    public record UpdateTemplateRequestDto(TemplateDto Template);
}
