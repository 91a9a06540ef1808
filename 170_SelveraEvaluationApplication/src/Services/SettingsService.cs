/*
 * Assembles a settings snapshot from static catalogs and the current user. Each
 * IlluminantObserverEnum value that resolves through IlluminantObserver becomes a DTO, while the
 * attribute, coordinate space and job type lists come from their mappers. Three permission flags
 * come from role checks on the request's user. Nothing is awaited, and the result is wrapped in an
 * already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Compute.Abstractions.Enums;
using Selratia.Permissions;
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Application.Services.Interfaces;
using Microsoft.AspNetCore.Http;

namespace Selvera.Evaluation.Application.Services;

/// <summary>
/// Application service for querying service-level settings and capabilities.
/// </summary>
public class SettingsService : ISettingsService
{
    private readonly IHttpContextAccessor _httpContextAccessor;

    public SettingsService(IHttpContextAccessor httpContextAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
    }

    /// <inheritdoc />
    public Task<GetSettingsResponseDto> GetSettingsAsync(CancellationToken ct)
    {
        var illuminants = new List<IlluminantObserverDto>();

        // Enum values for which GetValueOrDefault yields null are left out, so the list holds only
        // resolvable pairs, in the order Enum.GetValues returns them.
        foreach (var value in Enum.GetValues<IlluminantObserverEnum>())
        {
            var illuminant = IlluminantObserver.GetValueOrDefault(value);
            if (illuminant is not null)
            {
                illuminants.Add(new IlluminantObserverDto((IlluminantObserverEnum)illuminant));
            }
        }

        var attributeDefinitions = AttributeMapper.ToAttributeDefinitionDtos();
        var colorCoordinateSpaces = ColorCoordinateSpaceMapper.ToColorCoordinateSpaceDtos();
        var jobTypes = JobTypeMapper.ToJobTypeDtos();

        // When there is no current HttpContext or user, each permission flag falls back to false
        // instead of throwing.
        var user = _httpContextAccessor.HttpContext?.User;
        var permissions = new GetPermissionsResponseDto(
            CanEditPaintTemplate: user?.IsInRole(Permission.EvaluationPaintTemplateEdit.Id) ?? false,
            CanAccessEvaluation: user?.IsInRole(Permission.EvaluationUsageAllowed.Id) ?? false,
            CanArchiveEvaluation: user?.IsInRole(Permission.EvaluationStatusArchived.Id) ?? false);

        return Task.FromResult(new GetSettingsResponseDto(illuminants, attributeDefinitions, colorCoordinateSpaces, jobTypes, permissions));
    }
}
