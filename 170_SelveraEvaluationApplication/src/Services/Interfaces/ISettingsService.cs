/*
 * Loads application settings as one response DTO.
 */
using System.Threading;
using Selvera.Evaluation.Application.Dtos.Responses;

namespace Selvera.Evaluation.Application.Services.Interfaces;

public interface ISettingsService
{
    Task<GetSettingsResponseDto> GetSettingsAsync(CancellationToken ct);
}
