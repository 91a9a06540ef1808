/*
 * Translates template domain entities into read DTOs and builds new templates from create
 * requests. The detail DTO is assembled by calling one converter per section. The measurement,
 * control, pass/fail and saving converters turn a null section into a null DTO, while illuminant
 * limits and preview widgets always become possibly empty read-only lists. Illuminant limit
 * configurations are regrouped by their parent limit attribute to produce a nested DTO shape. All
 * methods are static and share no state.
 */
using Selvera.Evaluation.Application.Dtos;
using Selvera.Evaluation.Application.Dtos.Requests;
using Selvera.Evaluation.Domain.Models.TemplateAggregate;

namespace Selvera.Evaluation.Application.Mappers;

/// <summary>
/// Static mapper for converting between Template domain models and DTOs.
/// </summary>
public static class TemplateMapper
{
    /// <summary>
    /// Converts a <see cref="Template"/> domain entity to a <see cref="TemplateDto"/> detail representation.
    /// </summary>
    /// <param name="template">The template domain entity.</param>
    /// <param name="customProperties">Custom properties resolved by the application layer.</param>
    /// <returns>A <see cref="TemplateDto"/> containing the full template details.</returns>
    public static TemplateDto ToDto(
        Template template,
        IReadOnlyList<CustomPropertyDto> customProperties) =>
        new(
            Id: template.Id,
            TemplateDisplayId: template.TemplateDisplayId,
            Name: template.Name,
            Description: template.Description,
            User: template.User,
            JobType: template.JobType,
            TemplateStatus: template.TemplateStatus,
            IsDefaultTemplate: template.IsDefaultTemplate,
            CreationDate: template.CreationDate,
            ModificationDate: template.ModificationDate,
            MeasurementSettings: ToMeasurementSettingsDto(template.MeasurementSettings),
            MeasurementControl: ToMeasurementControlDto(template.MeasurementControl),
            PassFailSettings: ToPassFailSettingsDto(template.PassFailSettings),
            SavingSettings: ToTemplateSavingSettingsDto(template.SavingSettings),
            PreviewSettings: ToPreviewSettingsDto(template.PreviewWidgetDefinitions),
            IlluminantLimits: ToIlluminantLimitsDto(template.IlluminantLimits),
            CustomProperties: customProperties);

    /// <summary>
    /// Builds one DTO per illuminant/observer entry, in source order, with limit configurations
    /// nested under their parent attribute. The list must be non-null, because Select is called on
    /// it directly.
    /// </summary>
    private static IReadOnlyList<TemplateIlluminantLimitDto> ToIlluminantLimitsDto(List<TemplateIlluminantLimit> illuminantLimits)
    {
        List<TemplateIlluminantLimitDto> retList = new();
        retList.AddRange(illuminantLimits.Select(il => {
            var io = new IlluminantObserverDto(il.IlluminantObserver);
            List<TemplateIlluminantLimitConfigurationDto> confList = new();
            // GroupBy keeps groups in the order their parent attribute first appears. For
            // configurations with parents P1, P2, P1, the result is two entries: P1 holding the
            // first and third configurations, then P2 holding the second.
            confList.AddRange(il.LimitConfigurations.GroupBy(lc => lc.ParentLimitAttributeType).Select(lcParentGroup => {
                var parentAttr = new LimitAttributeDto(lcParentGroup.Key);
                // Group-level values come from the first configuration of each group only.
                // Differing values on later members of the same group do not reach the parent DTO.
                var keyForJobResult = lcParentGroup.First().KeyAttributeForJobResult;
                var manualEdited = lcParentGroup.First().ManualEditedInnerLimitValues;
                var innerPercent = lcParentGroup.First().InnerLimitPercentOfLimit;
                var limitValue = lcParentGroup.First().LimitValue;
                List<TemplateLimitDeltaDto> innerConfList = new();
                innerConfList.AddRange(lcParentGroup.Select(lc => {
                    var lcas = lc.LimitAttributeType;
                    // Each group member becomes a delta DTO with its own attribute, a display text
                    // looked up through AttributeMapper, and its four lower and upper bounds.
                    var attributeName = AttributeMapper.GetAttributeDisplayText(lc.LimitAttributeType);
                    var lowerOuter = lc.LowerOuter;
                    var lowerInner = lc.LowerInner;
                    var upperInner = lc.UpperInner;
                    var upperOuter = lc.UpperOuter;
                    // Parameters are key/value pairs passed to the DTO with the value first and
                    // the key second. A null parameter collection stays null rather than becoming
                    // an empty list.
                    var parameters = lc.Parameters?.Select(parameter => new TemplateIlluminantLimitParameterDto(parameter.Value, parameter.Key)).ToList();
                    return new TemplateLimitDeltaDto(lcas, attributeName, lowerOuter, lowerInner, upperInner, upperOuter, parameters);
                }));
                // Each group yields one configuration DTO that pairs the parent attribute and the
                // first-member values with the read-only list of its deltas.
                return new TemplateIlluminantLimitConfigurationDto(parentAttr, keyForJobResult, manualEdited, innerPercent, limitValue, innerConfList.AsReadOnly());
            }));
            var illuminantLimitConfig = new TemplateIlluminantLimitDto(io, confList.AsReadOnly());
            return illuminantLimitConfig;
        }));
        // The result is returned as a read-only wrapper, so callers cannot add or remove entries.
        return retList.AsReadOnly();
    }

    /// <summary>
    /// Converts a <see cref="Template"/> domain entity to a <see cref="TemplateSummaryDto"/> list representation.
    /// </summary>
    /// <param name="template">The template domain entity.</param>
    /// <returns>A <see cref="TemplateSummaryDto"/> containing summary information.</returns>
    public static TemplateSummaryDto ToSummaryDto(Template template) =>
        new(
            Id: template.Id,
            TemplateDisplayId: template.TemplateDisplayId,
            Name: template.Name,
            TemplateStatus: template.TemplateStatus,
            JobType: template.JobType,
            User: template.User,
            IsDefaultTemplate: template.IsDefaultTemplate,
            CreationDate: template.CreationDate,
            ModificationDate: template.ModificationDate);

    /// <summary>
    /// Creates a <see cref="Template"/> from a <see cref="CreateTemplateRequestDto"/>.
    /// </summary>
    /// <param name="request">The create template request DTO.</param>
    /// <param name="user">The user name for the template.</param>
    /// <returns>A new <see cref="Template"/> domain entity.</returns>
    public static Template FromCreateRequestDto(
        CreateTemplateRequestDto request,
        string user) =>
        new(
            name: request.TemplateName,
            description: null,
            templateStatus: Domain.Models.Enumerations.JobStatusEnum.Setup,
            jobType: request.JobType,
            user: user,
            false,
            (TemplateMeasurementControl?)null,
            (TemplateMeasurementSettings?)null,
            (TemplatePassFailSettings?)null,
            (TemplateSavingSettings?)null,
            new List<TemplatePreviewWidgetDefinition>(),
            new List<TemplateIlluminantLimit>(),
            new Dictionary<string, string>());

    /// <summary>
    /// Converts a <see cref="TemplateMeasurementSettings"/> to a <see cref="TemplateMeasurementSettingsDto"/>.
    /// </summary>
    /// <param name="measurementSettings">The template measurement settings domain model.</param>
    /// <returns>A <see cref="TemplateMeasurementSettingsDto"/> or null when the settings are null.</returns>
    public static TemplateMeasurementSettingsDto? ToMeasurementSettingsDto(TemplateMeasurementSettings? measurementSettings)
    {
        // A template without measurement settings yields null, so consumers of the detail DTO must
        // handle a missing section.
        return measurementSettings != null
            ? new TemplateMeasurementSettingsDto(
                OverBlackAndWhite: measurementSettings.OverBlackAndWhite,
                Averaging: measurementSettings.Averaging,
                RequiredAverageNumber: measurementSettings.RequiredAverageNumber)
            : null;
    }

    /// <summary>
    /// Converts a <see cref="TemplateMeasurementControl"/> to a <see cref="TemplateMeasurementControlDto"/>.
    /// </summary>
    /// <param name="measurementControl">The template measurement control domain model.</param>
    /// <returns>A <see cref="TemplateMeasurementControlDto"/> or null when the control is null.</returns>
    public static TemplateMeasurementControlDto? ToMeasurementControlDto(TemplateMeasurementControl? measurementControl)
    {
        // Copies the six control fields one to one, with no defaulting or validation.
        return measurementControl != null
            ? new TemplateMeasurementControlDto(
                GeometryType: measurementControl.GeometryType,
                MeasuringMode: measurementControl.MeasuringMode,
                ApplyMeasurementConditionsFromTarget: measurementControl.ApplyMeasurementConditionsFromTarget,
                Aperture: measurementControl.Aperture,
                GlossSubtractionTarget: measurementControl.GlossSubtractionTarget,
                GlossSubtractionBatch: measurementControl.GlossSubtractionBatch)
            : null;
    }

    private static TemplatePassFailSettingsDto? ToPassFailSettingsDto(TemplatePassFailSettings? passFailSettings)
    {
        // Follows the same null-in, null-out rule as the other section converters, and only the
        // strategy and the override flag are carried across.
        return passFailSettings != null
            ? new TemplatePassFailSettingsDto(
                passFailStrategy: passFailSettings.PassFailStrategy,
                jobLimitsOverrideTargetLimits: passFailSettings.JobLimitsOverrideTargetLimits)
            : null;
    }

    private static TemplateSavingSettingsDto? ToTemplateSavingSettingsDto(TemplateSavingSettings? savingSettings)
    {
        // The path and naming schemas are passed by position, so their order must match the DTO
        // constructor's parameter order.
        return savingSettings != null
            ? new TemplateSavingSettingsDto(savingSettings.JobPath, savingSettings.SubPathSchema, savingSettings.JobNameSchema, savingSettings.MeasurementNameSchema)
            : null;
    }

    /// <summary>
    /// Unlike the nullable sections, this always returns a settings object, so an empty widget list
    /// gives a DTO holding an empty list.
    /// </summary>
    private static TemplatePreviewSettingsDto? ToPreviewSettingsDto(List<TemplatePreviewWidgetDefinition> widgetDefinitions)
    {
        List<TemplatePreviewWidgetDefinitionDto> retList = new();
        // Widgets are sorted by DisplayIndex. OrderBy is stable, so widgets with equal indices
        // keep their stored order.
        retList.AddRange(widgetDefinitions.OrderBy(wd => wd.DisplayIndex)
            .Select(wd => new TemplatePreviewWidgetDefinitionDto(wd.WidgetType, wd.DisplayIndex, wd.Settings)));
        return new TemplatePreviewSettingsDto(retList.AsReadOnly());
    }
}
