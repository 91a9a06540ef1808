/*
 * Builds the domain IAssessmentRequest from an incoming AssessmentRequestDto, handing enum,
 * tolerance, recipe and property conversions to the injected IProductionAssessmentMapper and
 * filling defaults for absent parts. CreateAssessmentRequest assembles correction options,
 * identifiers, template selection, target, physical sample and evaluation, then passes them in
 * that order to the AssessmentRequest constructor. The private helpers build facts conditions: the
 * target condition stays null when absent, whereas the evaluation filter always gets a value and
 * falls back to a wildcard condition.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Models;
using Selratia.Produce.ProductionAssessment.Domain.Values;

namespace Selratia.Produce.ProductionAssessment.Client.Mappers;

public class AssessmentRequestDtoMapper : IAssessmentRequestDtoMapper
{
    private readonly IProductionAssessmentMapper productionAssessmentMapper;

    public AssessmentRequestDtoMapper(
        IProductionAssessmentMapper productionAssessmentMapper)
    {
        this.productionAssessmentMapper = productionAssessmentMapper;
    }

    public IAssessmentRequest CreateAssessmentRequest(
        AssessmentRequestDto assessmentRequestDto,
        IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customProperties)
    {
        // Absent correction settings are replaced by a default-constructed dto, so every
        // correction field below reads its default instead of dereferencing null.
        var correctionSettingsDto = assessmentRequestDto.CorrectionSettings ?? new CorrectionSettingsDto();
        var assessmentTypeEnum = productionAssessmentMapper.MapAssessmentTypeEnum(assessmentRequestDto.Identifier.Sequence.Type);
        var assessmentContainerTypeEnum =
            productionAssessmentMapper.MapAssessmentContainerType(assessmentRequestDto.Identifier.Job.Type);
        var assessmentCorrectionOptions = new AssessmentCorrectionOptions(
            productionAssessmentMapper.MapBatchCorrection(correctionSettingsDto.BatchCorrectionStrategy),
            productionAssessmentMapper.MapFormulationTypeEnum(correctionSettingsDto.FormulationType),
            correctionSettingsDto.TargetAmount,
            correctionSettingsDto.MaxAdditionAmount,
            correctionSettingsDto.MaxAdditionDeltaE,
            correctionSettingsDto.MaximumCanCapacity,
            new ContrastLowerLimit(correctionSettingsDto.ContrastLowerLimit),
            new ContrastUpperLimit(correctionSettingsDto.ContrastUpperLimit),
            correctionSettingsDto.FixedIngredientSkus);

        var assessmentId = assessmentRequestDto.Identifier.Job.Id;
        var sequenceId = assessmentRequestDto.Identifier.Sequence.Id;
        var desiredName = assessmentRequestDto.Identifier.Job.DesiredName;

        // Missing template ids become Guid.Empty and an empty string, while the color match
        // business id is passed on as given.
        var templateSelection = new AssessmentRequestTemplateSelection(
                assessmentRequestDto.TemplateSelection.ProductTemplateOid ?? Guid.Empty,
                assessmentRequestDto.TemplateSelection.ColorQualityTemplateId ?? "",
                assessmentRequestDto.TemplateSelection.ColorMatchTemplateBusinessId
            );

        var target = new AssessmentRequestTarget(
                assessmentRequestDto.Target.Id ?? "",
                assessmentRequestDto.Target.Spectra ?? new double[1][],
                condition: CreateFactsConditionOptional(assessmentRequestDto.Target.Condition),
                contrast: assessmentRequestDto.Target.Contrast,
                opacity: assessmentRequestDto.Target.Opacity,
                gloss60: assessmentRequestDto.Target.Gloss60);

        var recipeComponents = productionAssessmentMapper.MapRecipeComponents(assessmentRequestDto.PhysicalSample.OptionalSampleRecipe).ToArray();

        var sampleThicknessInMm = assessmentRequestDto.PhysicalSample.SampleThicknessInMm;
        var physicalSampleOverWhiteAndOverBlack =
            new AssessmentRequestPhysicalSample(recipeComponents, sampleThicknessInMm,
                assessmentRequestDto.PhysicalSample.OnlyOverWhiteMeasurement ?? false);

        var illuminantObserver = IlluminantObserverMapper.MapIlluminantObserverTypeToEnum(assessmentRequestDto.Evaluation.DefaultIlluminantObserver);
        var illuminantObserverFilter = CreateConditionFilter(assessmentRequestDto.Evaluation.ConditionFilter);
        var evaluation = new AssessmentRequestEvaluation(
                illuminantObserver,
                productionAssessmentMapper.MapTolerances(assessmentRequestDto.Evaluation.Tolerances),
                illuminantObserverFilter);

        // Request properties are mapped against the supplied custom property types and
        // materialised as an array.
        var customerProperties = productionAssessmentMapper.MapProperties(assessmentRequestDto.Properties, customProperties).ToArray();
        return new AssessmentRequest(
                assessmentTypeEnum,
                assessmentContainerTypeEnum,
                assessmentCorrectionOptions,
                assessmentId,
                sequenceId,
                desiredName,
                templateSelection,
                target,
                physicalSampleOverWhiteAndOverBlack,
                evaluation,
                customerProperties);
    }

    /// <summary>
    /// Always yields a condition. A given dto is built with Beam as the filter when its filter type
    /// is null, and a missing dto becomes the wildcard condition.
    /// </summary>
    private IAssessmentFactsCondition CreateConditionFilter(
        FactsConditionDto? dto)
    {
        if (dto is not null)
        {
            var x = BuildFactsCondition(dto, FilterTypeEnum.Beam);
            return x;
        }
        
        return CreateFactsConditionWildcard();
    }

    /// <summary>
    /// Unlike CreateConditionFilter, this returns null for a missing dto and uses Undefined as the
    /// fallback filter.
    /// </summary>
    private AssessmentFactsCondition? CreateFactsConditionOptional(
        FactsConditionDto? dto)
    {
        if (dto is not null)
        {
            return BuildFactsCondition(dto, FilterTypeEnum.Undefined);
        }

        return null;
    }

    /// <summary>
    /// Null string fields become empty strings, and a null filter type takes the caller's fallback.
    /// The bandpass state defaults when absent and is cast numerically to
    /// ProductionAssessmentBandpassCorrectedState.
    /// </summary>
    private AssessmentFactsCondition BuildFactsCondition(FactsConditionDto dto, FilterTypeEnum nullFilterFallback)
    {
        return new AssessmentFactsCondition(dto.InstrumentTypeId ?? "",
            productionAssessmentMapper.MapGeometryType(dto.GeometryType),
            dto.InstrumentSerialNumber ?? "",
            !dto.FilterType.HasValue
                ? nullFilterFallback
                : productionAssessmentMapper.MapFilterType(dto.FilterType),
            dto.Aperture ?? "",
            (ProductionAssessmentBandpassCorrectedState)dto.BandpassCorrectedState.GetValueOrDefault());
    }

    /// <summary>
    /// Empty ids and aperture, undefined geometry, a Beam filter and an unknown bandpass state form
    /// the condition used when the request has no condition filter.
    /// </summary>
    private IAssessmentFactsCondition CreateFactsConditionWildcard()
    {
        return new AssessmentFactsCondition(
            "",
            GeometryTypeEnum.Undefined,
            "",
            FilterTypeEnum.Beam,
            "",
            ProductionAssessmentBandpassCorrectedState.Unknown);
    }
}
