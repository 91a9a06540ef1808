/*
 * Builds Result entities as sequences: several methods start a first sequence, and
 * CreateNextSequence derives the next one from a previous Result and a physical Sample. The
 * first-sequence methods differ in where the combinatorics parameters come from (new from the
 * colorant set, from the template, or passed in) and in whether a predicted sample is supplied.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Factory;

public interface IRecipeSequenceFactory : IEntityFactoryBase<Result>
{
    /// <summary>
    /// Short form that takes only name, memo, template, colorant set, user id, standard and
    /// predicted sample. Creation date, thickness, substrate, lifecycle status and recipe type are
    /// not passed here.
    /// </summary>
    Result CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(
        string name,
        string memo,
        Result template,
        ColorantSet colorantSet,
        string userId,
        Standard standard,
        Sample predictedSample);

    /// <summary>
    /// Has the same arguments as the method above, but by its name the combinatorics parameters
    /// come from the template Result instead of being built from the colorant set.
    /// </summary>
    Result CreateFirstSequenceWithCombinatoricsParametersFromTemplate(
        string name,
        string memo,
        Result template,
        ColorantSet colorantSet,
        string userId,
        Standard standard,
        Sample predictedSample);

    /// <summary>
    /// Long form of the colorant-set variant, adding creation date, absolute thickness, substrate,
    /// lifecycle status and recipe type. physicalSample is optional and defaults to null.
    /// </summary>
    Result CreateFirstSequenceWithNewCombinatoricsParametersFromColorantSet(
        string name,
        string memo,
        DateTime creationDate,
        Result template,
        ColorantSet colorantSet,
        string userId,
        double absoluteThickness,
        Substrate substrate,
        Standard standard,
        Sample predictedSample,
        RESULT_LIFECYCLE_STATUS lifecycleStatus,
        RECIPE_TYPE recipeType,
        Sample physicalSample = null
    );

    /// <summary>
    /// Takes a ready CombinatoricsParameters object instead of building one. physicalSample and
    /// resultType are optional and both default to null.
    /// </summary>
    Result CreateFirstSequenceWithPredictedSample(
        string name,
        string memo,
        DateTime creationDate,
        Result template,
        ColorantSet colorantSet,
        CombinatoricsParameters combinatoricsParameters,
        string userId,
        double absoluteThickness,
        Substrate substrate,
        Standard standard,
        Sample predictedSample,
        RESULT_LIFECYCLE_STATUS lifecycleStatus,
        RECIPE_TYPE recipeType,
        Sample physicalSample = null,
        RESULT_TYPE? resultType = null
    );

    /// <summary>
    /// Matches the method above but has no predicted sample, physical sample or result type
    /// parameters.
    /// </summary>
    Result CreateFirstSequenceWithoutPredictedSample(
        string name,
        string memo,
        DateTime creationDate,
        Result template,
        ColorantSet colorantSet,
        CombinatoricsParameters combinatoricsParameters,
        string userId,
        double absoluteThickness,
        Substrate substrate,
        Standard standard,
        RESULT_LIFECYCLE_STATUS lifecycleStatus,
        RECIPE_TYPE recipeType
    );

    Result CreateNextSequence(Result previousSequence, Sample physicalSample);
}
