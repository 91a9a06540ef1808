/*
 * Turns a finished assessment job into an AssessmentResultDto in two forms, which differ only in
 * which recipe components count as predicted. Both public methods check the job for null. Each
 * then feeds the job's identifier, properties, physical components and physical evaluations into
 * one private builder. That builder hands every enum, ingredient, evaluation and property
 * conversion to the injected mapper.
 */
using Selratia.Produce.ProductionAssessment.Abstractions.Dto;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using Selratia.Produce.ProductionAssessment.Services.Interfaces;

using Selratia.Produce.ProductionAssessment.Client.Interfaces;

namespace Selratia.Produce.ProductionAssessment.Client.Factories;

public class AssessmentResultDtoCreator : IAssessmentResultDtoCreator
{
    private readonly IProductionAssessmentMapper productionAssessmentMapper;

    public AssessmentResultDtoCreator(IProductionAssessmentMapper productionAssessmentMapper)
    {
        this.productionAssessmentMapper = productionAssessmentMapper;
    }

    /// <summary>
    /// Passes the physical components as both the physical and the predicted input. The totals are
    /// therefore mapped from the same components as the sample ingredients, and the additions are
    /// computed between one component set and itself.
    /// </summary>
    public AssessmentResultDto BuildWithoutCorrection(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted job)
    {
        ArgumentNullException.ThrowIfNull(job);

        return CreateAssessmentResultDto(
            identifier: job.Identifier,
            jobProperties: job.Properties,
            physicalRecipeComponents: job.Physical.RecipeComponents,
            predictedRecipeComponents: job.Physical.RecipeComponents,
            evaluations: job.PhysicalEvaluations);
    }

    /// <summary>
    /// Uses the predicted components for additions and totals, while the evaluations still come
    /// from the physical side of the job.
    /// </summary>
    public AssessmentResultDto BuildWithCorrection(IAssessmentJobWithTargetAndPhysicalAndSubstrateAndPredicted job)
    {
        ArgumentNullException.ThrowIfNull(job);

        return CreateAssessmentResultDto(
            identifier: job.Identifier,
            jobProperties: job.Properties,
            physicalRecipeComponents: job.Physical.RecipeComponents,
            predictedRecipeComponents: job.Predicted.RecipeComponents,
            evaluations: job.PhysicalEvaluations);
    }

    private AssessmentResultDto CreateAssessmentResultDto(
        IAssessmentIdentifier identifier,
        IAssessmentJobProperties jobProperties,
        IAssessmentRecipeComponents physicalRecipeComponents,
        IAssessmentRecipeComponents predictedRecipeComponents,
        IReadOnlyCollection<IAssessmentSampleEvaluation> evaluations)
    {
        // IngredientsSample and IngredientTotals are materialised with ToList, while additions,
        // evaluations and properties are assigned as the mapper returns them. A null identifier,
        // null properties or null correction options throw NullReferenceException while this
        // initializer runs.
        return new()
        {
            BatchContainerId = identifier.BatchId,

            SampleId = identifier.SampleId,
            AssessmentType = productionAssessmentMapper.MapAssessmentType(identifier.AssessmentType),
            FormulationType = productionAssessmentMapper.MapFormulationType(jobProperties.CorrectionOptions.FormulationType),

            IngredientsSample = productionAssessmentMapper.MapRecipeIngredientDtos(physicalRecipeComponents).ToList(),

            IngredientAdditions = productionAssessmentMapper.MapRecipeIngredientAdditionDtos(physicalRecipeComponents, predictedRecipeComponents),

            IngredientTotals = productionAssessmentMapper.MapRecipeIngredientDtos(predictedRecipeComponents).ToList(),

            Evaluations = productionAssessmentMapper.MapEvaluationDtos(evaluations),
            Properties = productionAssessmentMapper.MapProperties(jobProperties.CustomProperties),

            UserId = jobProperties.UserId,
            Sequence = jobProperties.Sequence,
        };
    }
}
