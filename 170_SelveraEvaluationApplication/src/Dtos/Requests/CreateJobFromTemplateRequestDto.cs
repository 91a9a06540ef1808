/*
 * Record holding a template id, a job name and string custom properties; record equality compares
 * the dictionary by reference.
 */
namespace Selvera.Evaluation.Application.Dtos.Requests;

public record CreateJobFromTemplateRequestDto(Guid TemplateId, Dictionary<string, string> CustomProperties, string JobName);
