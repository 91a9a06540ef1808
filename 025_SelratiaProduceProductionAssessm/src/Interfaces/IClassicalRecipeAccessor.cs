/*
 * Loads, finds, creates and updates classical recipes and their sequences, held as Result objects,
 * for an assessment. Lookups come in pairs: Try variants return a nullable Result, while OrThrow
 * variants return a non-null one. A sequence is created either as the first of a new recipe, which
 * also yields the colorant set used, or as the next after an existing one. Physical and predicted
 * samples are then attached or replaced, and several async methods hand back the reloaded Recipe.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Produce.ProductionAssessment.Domain.Interfaces;
using System.Diagnostics.CodeAnalysis;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IClassicalRecipeAccessor
{
    /// <summary>
    /// Returns a Recipe rather than the saved sequence, so callers continue with the reloaded
    /// aggregate.
    /// </summary>
    Task<Recipe> SaveRecipeAndReloadAsync(Result sequence, CancellationToken ct = default);
    Task<Recipe> LoadExistingRecipeAsync(Guid recipeOid, CancellationToken ct = default);
    Task<Guid> FindRecipeOidAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);
    Task<Recipe> TryLoadFullRecipeAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);
    Result? TryFindSequence(Recipe recipe, IAssessmentIdentifier identifier);
    Result FindSequenceOrThrow(Recipe recipe, IAssessmentIdentifier identifier);
    /// <summary>
    /// This overload takes a nullable sequence number, while FindSequenceOrThrow below requires
    /// one.
    /// </summary>
    Result? TryFindSequence(Recipe recipe, int? sequence);
    Result FindSequenceOrThrow(Recipe recipe, int sequence);
    Result? GetLastSequence(Recipe recipe, IAssessmentIdentifier identifier);
    /// <summary>
    /// NotNullWhen(true) tells the compiler that sequence is non-null whenever this returns true,
    /// so callers need no further null check.
    /// </summary>
    bool HasMeasuredPhysicalSample([NotNullWhen(true)] Result? sequence);
    bool IsUnmeasuredPlaceholder(Result? sequence);
    Result? FindPredecessor(Recipe recipe, Result sequence, IAssessmentIdentifier identifier);
    /// <summary>
    /// Returns the new sequence together with its ColorantSet as a tuple;
    /// colorMatchTemplateBusinessId is optional and defaults to null.
    /// </summary>
    Task<Tuple<Result,ColorantSet>> CreateNewFirstRecipeSequence(Guid productTemplateOid, IAssessmentIdentifier identifier, double[][] targetSpectralData, double? targetContrastFromRequest, double thicknessInMm, IAssessmentJobProperties assessmentJobProperties, IReadOnlyCollection<IAssessmentTolerance> tolerances, IReadOnlyCollection<IAssessmentRecipeComponent>? optionalSampleRecipe, IReadOnlyCollection<IAssessmentCustomProperty> properties, string desiredContainerName, IAssessmentFactsCondition filter, IAssessmentSettings assessmentSettings, string? colorMatchTemplateBusinessId = null, CancellationToken ct = default);
    /// <summary>
    /// Synchronous, unlike the first-sequence creator: it builds on an existing sequence and a
    /// physical sample.
    /// </summary>
    Result CreateNextSequence(Result previousSequence, Sample physicalSample);
    void SetPredictedSample(Result sequence, Sample sample);
    void SetPhysicalSample(Result sequence, Sample sample);
    Task<Recipe> OverwritePhysicalSample(Result existingSequence, Sample physicalSample, CancellationToken ct);
    Task<Recipe> ReplaceSamplesAndReloadAsync(Result sequence, Sample physicalSample, Sample predictedSample, CancellationToken ct = default);
    Task OverwritePredictedSampleWithPhysicalSampleAsync(IAssessmentIdentifier identifier, CancellationToken ct = default);
    List<SolidRecipe> CreateSolidRecipes(IReadOnlyCollection<IAssessmentRecipeComponent> components, ColorantSet colorantSet, Result result);
    Task AddTargetMeasurement(Result sequence, bool isFirstSequence, IAssessmentMeasurement measurement, CancellationToken ct);
    /// <summary>
    /// The sample's main measurement: its first one, as the job service reads the target's spectrum
    /// condition; null when the sample has none.
    /// </summary>
    Measurement? FindMainMeasurement(AbstractSample? sample);
}
