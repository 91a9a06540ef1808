using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Enumerations;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Common.Exceptions.Templates;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.JobAggregate;

namespace Selvera.Evaluation.Application.Facades;

/// <summary>
/// Preview grid of a template, which has no job and no measured standard yet: one standard row per
/// illuminant observer of the template, with the requested attribute columns of a standard that
/// carries no measurement. Written from TemplatesController's call and the registration.
/// </summary>
public class MockAttributeDataFacade(ITemplateRepository templateRepository, JobPreviewGridDataFacade jobPreviewGridDataFacade)
{
    public async Task<RetrieveMockPreviewGridDataResponseDto> RetrieveMockPreviewGridDataAsync(
        RetrieveMockPreviewGridDataRequestDto request,
        CancellationToken ct)
    {
        var template = await templateRepository.GetEntityByIdAsync(request.TemplateId, false, ct)
            ?? throw new TemplateNotFoundException(request.TemplateId.ToString());

        var standard = new TargetColor(Guid.Empty, template.Name, string.Empty, new TargetMeasurement(),
            [], new Dictionary<string, string>(), string.Empty);

        var rows = jobPreviewGridDataFacade
            .GenerateTargetGridData(standard, template.GetIllumninantObservers(), request.DisplayAttributes)
            .Select(row => new PreviewGridRowDto(standard.Id, PreviewGridRowTypeEnum.Standard, null, false)
            {
                AttributeValues = row.ToDictionary(kvp => kvp.Key, kvp => (object)kvp.Value)
            })
            .ToList();

        // All rows fit on one page, so there is no next cursor.
        return new RetrieveMockPreviewGridDataResponseDto(rows, null!);
    }
}
