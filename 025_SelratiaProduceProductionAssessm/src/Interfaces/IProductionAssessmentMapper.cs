/*
 * Declares conversions between the assessment DTOs and enums of the abstractions layer and the
 * domain's interfaces and enums. Enum pairs such as AssessmentTypeEnum and
 * ProductionAssessmentType, or FormulationType and FormulationTypeEnum, get one method for each
 * direction. Recipes, tolerances, evaluations and custom properties map between DTO arrays or
 * collections and domain interfaces.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using Selratia.Domain.Constants;
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Abstractions.Enum;
using Selratia.Produce.ProductionAssessment.Domain.Enums;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces
{
    public interface IProductionAssessmentMapper
    {
        AssessmentContainerTypeEnum MapAssessmentContainerType(ProductionAssessmentContainerType assessmentContainerType);
        IReadOnlyCollection<IngredientDto> MapRecipeIngredientDtos(IAssessmentRecipeComponents ingredientDtos);
        /// <summary>
        /// Takes the physical and predicted recipe components together and returns a single list of
        /// ingredient DTOs.
        /// </summary>
        List<IngredientDto> MapRecipeIngredientAdditionDtos(IAssessmentRecipeComponents physicalSolidRecipes, IAssessmentRecipeComponents predictedSolidRecipes);
        ProductionAssessmentType MapAssessmentType(AssessmentTypeEnum assessmentTypeEnum);
        AssessmentTypeEnum MapAssessmentTypeEnum(ProductionAssessmentType assessmentTypeEnum);
        FormulationType MapFormulationType(FormulationTypeEnum formulationKind);
        BatchCorrectionTypeEnum MapBatchCorrection(BatchCorrectionStrategy batchCorrectionStrategy);
        FormulationTypeEnum MapFormulationTypeEnum(FormulationType formulationType);
        /// <summary>
        /// The ingredient array is nullable, so a sample without a recipe can be passed.
        /// </summary>
        IReadOnlyCollection<IAssessmentRecipeComponent> MapRecipeComponents(IngredientDto[]? optionalSampleRecipe);
        /// <summary>
        /// Uses the custom property type models to map DTOs into domain properties. The overload
        /// below maps back to a DTO array without needing those models.
        /// </summary>
        IReadOnlyCollection<IAssessmentCustomProperty> MapProperties(IReadOnlyCollection<PropertyDto> properties, IReadOnlyCollection<CustomPropertyTypeReadOnlyModel> customProperties);
        List<IAssessmentTolerance> MapTolerances(ToleranceDto[] tolerances);
        GeometryTypeEnum MapGeometryType(GeometryType? geometryType);
        FilterTypeEnum MapFilterType(FilterType? filterType);
        List<EvaluationDto> MapEvaluationDtos(IReadOnlyCollection<IAssessmentSampleEvaluation> evaluations);
        PropertyDto[] MapProperties(IReadOnlyCollection<IAssessmentCustomProperty> jobPropertiesCustomProperties);
    }
}
