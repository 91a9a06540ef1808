/*
 * Async contract for template create, read, update, duplicate and delete; create, duplicate and
 * update take the acting userName, while reads and deletion do not.
 */
using System.Threading;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;

namespace Selvera.Evaluation.Application.Services.Interfaces;

public interface ITemplateService
{
    Task<CreateTemplateResponseDto> CreateTemplateAsync(
        CreateTemplateRequestDto request,
        string userName,
        CancellationToken ct);

    /// <summary>
    /// Returns only a Task, with no result value.
    /// </summary>
    Task DeleteTemplateAsync(
        Guid templateId,
        CancellationToken ct);

    Task<DuplicateTemplateResponseDto> DuplicateTemplateAsync(
        DuplicateTemplateRequestDto request,
        string userName,
        CancellationToken ct);

    Task<GetAllTemplatesResponseDto> GetAllTemplatesAsync(
        CancellationToken ct);

    /// <summary>
    /// Detailed variant of the list call, with its own response type.
    /// </summary>
    Task<GetAllTemplatesDetailedResponseDto> GetAllTemplatesDetailedAsync(
        CancellationToken ct);

    Task<GetTemplateResponseDto> GetTemplateAsync(
        Guid templateId,
        CancellationToken ct);

    Task<UpdateTemplateResponseDto> UpdateTemplateAsync(
        UpdateTemplateRequestDto request,
        string userName,
        CancellationToken ct);
}
