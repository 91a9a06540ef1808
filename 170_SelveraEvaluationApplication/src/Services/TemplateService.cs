/*
 * Provides the template use cases (create, duplicate, delete, list, read and update) over the
 * template repository. Each new or duplicated template is stamped with the caller's user group
 * from the user group service. Read and update results are paired with custom property values
 * fetched through the property facade before mapping to DTOs. Updates load a tracked template,
 * apply each settings section in turn and then save it. Only after saving are the properties
 * reloaded for the response.
 */
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Application.Dtos.Responses;
using Selvera.Evaluation.Application.Facades;
using Selvera.Evaluation.Application.Mappers;
using Selvera.Evaluation.Application.Services.Interfaces;
using Selvera.Evaluation.Domain.Interfaces.Repositories;
using Selvera.Evaluation.Domain.Models.Enumerations;
using Selvera.Evaluation.Domain.Models.TemplateAggregate;
using Selvera.Evaluation.Common.Exceptions.Templates;

namespace Selvera.Evaluation.Application.Services;

/// <summary>
/// Holds no state of its own beyond the three injected collaborators, so every call works only on
/// what the repository returns for that call.
/// </summary>
public class TemplateService : ITemplateService
{
    private readonly ITemplateRepository _templateRepository;
    /// <summary>
    /// Used only when building DTOs, to attach custom property values to templates after they are
    /// loaded or saved.
    /// </summary>
    private readonly PropertyFacade _propertyFacade;
    private readonly IUserGroupService _userGroupService;

    public TemplateService(
        ITemplateRepository templateRepository,
        PropertyFacade propertyFacade,
        IUserGroupService userGroupService)
    {
        _templateRepository = templateRepository;
        _propertyFacade = propertyFacade;
        _userGroupService = userGroupService;
    }

    /// <summary>
    /// The template comes from one of two sources. For PaintsSingleStandard it is the stored
    /// default template, loaded without tracking and then renamed, re-owned, unflagged and passed
    /// through ResetEntitiesRecursively before being added. For any other job type it is mapped
    /// from the request and given the single default preview widget. Both paths then get the
    /// resolved user group before AddEntityAsync, and the returned Id is read after that add.
    /// </summary>
    public async Task<CreateTemplateResponseDto> CreateTemplateAsync(CreateTemplateRequestDto request, string userName, CancellationToken ct)
    {
        var userGroupOid = await _userGroupService.ResolveUserGroupOidAsync(ct);

        Template template;
        // Without a seeded default template this branch throws InvalidOperationException rather
        // than creating an empty template.
        if (request.JobType == JobTypeEnum.PaintsSingleStandard)
        {
            template = await _templateRepository.GetDefaultTemplateAsync(false, ct)
                ?? throw new InvalidOperationException("No default template found. Ensure the database has been seeded correctly.");
            template.UpdateName(request.TemplateName);
            template.UpdateJobType(request.JobType);
            template.UpdateUser(userName);
            template.ClearDefaultTemplateFlag();
            _templateRepository.ResetEntitiesRecursively(template);
        }
        else
        {
            template = TemplateMapper.FromCreateRequestDto(request, userName);
            template.UpdatePreviewWidgetDefinitions(CreateDefaultPreviewWidgetDefinitions());
        }

        template.UpdateUserGroup(userGroupOid);
        await _templateRepository.AddEntityAsync(template, ct);
        return new CreateTemplateResponseDto(template.Id);
    }

    /// <summary>
    /// The loaded template is not cloned. The same untracked instance is edited, passed to
    /// ResetEntitiesRecursively and then added, so the response carries whatever Id it has after
    /// AddEntityAsync.
    /// </summary>
    public async Task<DuplicateTemplateResponseDto> DuplicateTemplateAsync(DuplicateTemplateRequestDto request, string userName, CancellationToken ct)
    {
        var sourceTemplate = await GetTemplateAsync(request.SourceTemplateId, trackChanges: false, ct);
        var duplicateTemplate = sourceTemplate;
        duplicateTemplate.UpdateName(request.NewTemplateName);
        duplicateTemplate.UpdateUser(userName);
        // A Basic status stays Basic and any other status becomes Setup.
        duplicateTemplate.UpdateStatus(duplicateTemplate.TemplateStatus == JobStatusEnum.Basic ? JobStatusEnum.Basic : JobStatusEnum.Setup);
        // The default flag is cleared so the copy of a default template is itself deletable.
        duplicateTemplate.ClearDefaultTemplateFlag();
        duplicateTemplate.UpdateUserGroup(await _userGroupService.ResolveUserGroupOidAsync(ct));
        _templateRepository.ResetEntitiesRecursively(duplicateTemplate);

        await _templateRepository.AddEntityAsync(duplicateTemplate, ct);
        return new DuplicateTemplateResponseDto(duplicateTemplate.Id);
    }

    /// <summary>
    /// Loaded with tracking because the entity is handed to RemoveEntityAsync. A default template
    /// throws before any removal, and an unknown id throws TemplateNotFoundException from the
    /// private loader.
    /// </summary>
    public async Task DeleteTemplateAsync(Guid templateId, CancellationToken ct)
    {
        var template = await GetTemplateAsync(templateId, trackChanges: true, ct);
        if (template.IsDefaultTemplate)
        {
            throw new DefaultTemplateNotDeletableException();
        }
        await _templateRepository.RemoveEntityAsync(template, ct);
    }

    public async Task<GetAllTemplatesResponseDto> GetAllTemplatesAsync(CancellationToken ct)
    {
        var templates = await _templateRepository.GetAllTemplatesAsync(trackChanges: false, ct);
        return new GetAllTemplatesResponseDto(templates.Select(TemplateMapper.ToSummaryDto).ToList());
    }

    /// <summary>
    /// Properties are fetched in one batch for all templates and then looked up by each template's
    /// Id, so the result expects an entry for every template returned by the repository.
    /// </summary>
    public async Task<GetAllTemplatesDetailedResponseDto> GetAllTemplatesDetailedAsync(CancellationToken ct)
    {
        var templates = await _templateRepository.GetAllTemplatesAsync(trackChanges: false, ct);
        var propertiesByTemplateId = await _propertyFacade.GetTemplatePropertiesForManyAsync(templates, ct);

        var dtos = templates.Select(t =>
            TemplateMapper.ToDto(t, propertiesByTemplateId[t.Id]));

        return new GetAllTemplatesDetailedResponseDto(dtos.ToList());
    }

    /// <summary>
    /// The public read path does the not-found check inline and loads without tracking, since
    /// nothing is modified.
    /// </summary>
    public async Task<GetTemplateResponseDto> GetTemplateAsync(Guid templateId, CancellationToken ct)
    {
        var existingTemplate = await _templateRepository.GetEntityByIdAsync(templateId, trackChanges: false, ct)
            ?? throw new TemplateNotFoundException(templateId.ToString());
        var properties = await _propertyFacade.GetTemplatePropertiesAsync(existingTemplate, ct);
        return new GetTemplateResponseDto(TemplateMapper.ToDto(existingTemplate, customProperties: properties));
    }

    /// <summary>
    /// Loaded with tracking because every section below mutates this instance before
    /// UpdateEntityAsync. Properties are read only after the save, so the response reflects the
    /// stored values.
    /// </summary>
    public async Task<UpdateTemplateResponseDto> UpdateTemplateAsync(UpdateTemplateRequestDto request, string userName, CancellationToken ct)
    {
        var existingTemplate = await GetTemplateAsync(request.Template.Id, trackChanges: true, ct) ?? throw new TemplateNotFoundException(request.Template.Id.ToString());

        await UpdateTemplateInformation(existingTemplate, request, userName, ct);
        UpdateTemplateMeasurementControl(existingTemplate, request);
        UpdateTemplateMeasurementSettings(existingTemplate, request);
        UpdateTemplateSavingSettings(existingTemplate, request);
        UpdatePassFailSettings(existingTemplate, request);
        UpdatePreviewSettings(existingTemplate, request);
        UpdateIlluminantLimits(existingTemplate, request);
        UpdateCustomProperties(existingTemplate, request);
        await _templateRepository.UpdateEntityAsync(existingTemplate, ct);

        var properties = await _propertyFacade.GetTemplatePropertiesAsync(existingTemplate, ct);
        return new UpdateTemplateResponseDto(TemplateMapper.ToDto(existingTemplate, customProperties: properties));
    }

    /// <summary>
    /// Shared loader for the duplicate, delete and update paths. The trackChanges flag is passed
    /// through unchanged, and a missing id always ends in TemplateNotFoundException, so callers
    /// never see null.
    /// </summary>
    private async Task<Template> GetTemplateAsync(Guid templateId, bool trackChanges, CancellationToken ct)
    {
        return await _templateRepository.GetEntityByIdAsync(templateId, trackChanges, ct)
            ?? throw new TemplateNotFoundException(templateId.ToString());
    }


    /// <summary>
    /// Name, description, user, status and job type are overwritten on every update, with no null
    /// check on the request values.
    /// </summary>
    private async Task UpdateTemplateInformation(Template existingTemplate, UpdateTemplateRequestDto request, string userName, CancellationToken ct)
    {
        existingTemplate.UpdateName(request.Template.Name);
        existingTemplate.UpdateDescription(request.Template.Description);
        existingTemplate.UpdateUser(userName);
        existingTemplate.UpdateStatus(request.Template.TemplateStatus);
        existingTemplate.UpdateJobType(request.Template.JobType);
    }


    /// <summary>
    /// A null MeasurementSettings section leaves the stored settings untouched. Otherwise a new
    /// settings object replaces them as a whole. The remaining section updaters below follow this
    /// same rule.
    /// </summary>
    private static void UpdateTemplateMeasurementSettings(Template existingTemplate, UpdateTemplateRequestDto request)
    {
        if (request.Template.MeasurementSettings == null)
        {
            return;
        }

        var measurementSettings = new TemplateMeasurementSettings(
                request.Template.MeasurementSettings.OverBlackAndWhite,
                request.Template.MeasurementSettings.Averaging,
                request.Template.MeasurementSettings.RequiredAverageNumber
            );
        existingTemplate.UpdateMeasurementSettings(measurementSettings);
    }

    private static void UpdateTemplateMeasurementControl(Template existingTemplate, UpdateTemplateRequestDto request)
    {
        if (request.Template.MeasurementControl == null)
        {
            return;
        }

        var measurementControl = new TemplateMeasurementControl(
                request.Template.MeasurementControl.GeometryType,
                request.Template.MeasurementControl.MeasuringMode,
                request.Template.MeasurementControl.ApplyMeasurementConditionsFromTarget,
                request.Template.MeasurementControl.Aperture,
                request.Template.MeasurementControl.GlossSubtractionTarget,
                request.Template.MeasurementControl.GlossSubtractionBatch
            );
        existingTemplate.UpdateMeasurementControl(measurementControl);
    }

    private static void UpdateTemplateSavingSettings(Template existingTemplate, UpdateTemplateRequestDto request)
    {
        if (request.Template.SavingSettings == null)
        {
            return;
        }

        var savingSettings = new TemplateSavingSettings(
            request.Template.SavingSettings.JobPath,
            request.Template.SavingSettings.SubPathSchema,
            request.Template.SavingSettings.JobNameSchema,
            request.Template.SavingSettings.MeasurementNameSchema
            );
        existingTemplate.UpdateTemplateSavingSettings(savingSettings);
    }

    private static void UpdatePassFailSettings(Template existingTemplate, UpdateTemplateRequestDto request)
    {
        if (request.Template.PassFailSettings == null)
        {
            return;
        }

        var passFailSettings = new TemplatePassFailSettings(
            request.Template.PassFailSettings.PassFailStrategy,
            request.Template.PassFailSettings.JobLimitsOverrideTargetLimits
            );
        existingTemplate.UpdateTemplatePassFailSettings(passFailSettings);
    }

    /// <summary>
    /// Every widget definition is rebuilt from the request, so the list sent replaces the stored
    /// list. An empty list clears it, while a null PreviewSettings keeps it.
    /// </summary>
    private static void UpdatePreviewSettings(Template existingTemplate, UpdateTemplateRequestDto request)
    {
        if (request.Template.PreviewSettings == null)
        {
            return;
        }

        var widgetDefinitions = request.Template.PreviewSettings.WidgetDefinitions
            .Select(wd => new TemplatePreviewWidgetDefinition(wd.WidgetType, wd.DisplayIndex, wd.Settings))
            .ToList();

        existingTemplate.UpdatePreviewWidgetDefinitions(widgetDefinitions);
    }

    /// <summary>
    /// Unlike the sections above, this has no null guard, and the stored limits are always
    /// replaced. Each limit configuration is flattened into one entry per limit delta, and each
    /// entry copies the configuration's shared fields. For example, configurations with 3 and 1
    /// deltas give 4 entries. A null IlluminantObserver throws InvalidOperationException from
    /// Value.
    /// </summary>
    private static void UpdateIlluminantLimits(Template existingTemplate, UpdateTemplateRequestDto request)
    {
        var updatedLimits = request.Template.IlluminantLimits
            .Select(il => new TemplateIlluminantLimit(
                il.IlluminantObserver!.Value,
                il.LimitConfigurations.SelectMany(lc =>
                    lc.LimitDeltas.Select(ld => new TemplateIlluminantLimitConfiguration(
                        ld.AttributeTypeOid,
                        lc.ParentLimitAttributeOid,
                        lc.KeyAttributeForJobResult,
                        lc.ManualEditInnerLimitValues,
                        lc.InnerLimitPercentOfLimit,
                        lc.LimitValue,
                        ld.LowerOuter,
                        ld.LowerInner,
                        ld.UpperInner,
                        ld.UpperOuter,
                        ld.Parameters?.ToDictionary(parameter => parameter.Name, parameter => parameter.Value)
                    ))).ToList()))
            .ToList();
        existingTemplate.UpdateIlluminantLimits(updatedLimits);
    }

    private static void UpdateCustomProperties(Template existingTemplate, UpdateTemplateRequestDto request)
    {
        // A null list passes null through to the template. A repeated PropertyTypeId makes
        // ToDictionary throw ArgumentException.
        var customProperties = request.Template.CustomProperties?.ToDictionary(cp => cp.PropertyTypeId, cp => cp.Value);
        existingTemplate.UpdateCustomProperties(customProperties);
    }

    /// <summary>
    /// Gives non-default new templates exactly one Grid widget at display index 0 with an empty
    /// settings string.
    /// </summary>
    private static List<TemplatePreviewWidgetDefinition> CreateDefaultPreviewWidgetDefinitions()
    {
        const int lastColorReadings = 0;

        return
        [
            new TemplatePreviewWidgetDefinition(WidgetTypeEnum.Grid, lastColorReadings, "")
        ];
    }
}
