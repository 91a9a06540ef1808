/*
 * Declares four ways to correct a job recipe. Each one returns a list of IntermediateResult built
 * from the physical measurements, a target measurement, the substrate, the colorant set, a delta
 * type, concentration factors and ingredient prices. The variants differ in one input each: a
 * measurement to correct with prediction, a FixedIngredientOverwrites object, or a desired number
 * of corrections with several exclude lists in place of one. Every method takes a
 * CancellationToken as its last argument.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Domain.Interfaces.Computation;

public interface IJobRecipeCorrector
{
    /// <summary>
    /// This is the only variant that takes a separate jobMeasurementToBeCorrected ahead of the
    /// physical measurement list. Its remaining parameters match CorrectWithoutPrediction in order.
    /// </summary>
    List<IntermediateResult> CorrectWithPrediction(
        JobMeasurement jobMeasurementToBeCorrected,
        IList<JobMeasurement> physicalJobMeasurements,
        JobMeasurement targetJobMeasurement,
        JobSubstrate jobSubstrate,
        ColorantSet colorantSet,
        bool hasPermissionForBatchCorrectionAbsolute,
        DELTA_TYPE deltaType,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken ct);

    List<IntermediateResult> CorrectWithoutPrediction(
        IList<JobMeasurement> physicalJobMeasurements,
        JobMeasurement targetJobMeasurement,
        JobSubstrate jobSubstrate,
        ColorantSet colorantSet,
        bool hasPermissionForBatchCorrectionAbsolute,
        DELTA_TYPE deltaType,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken ct);

    /// <summary>
    /// This has the same parameters as CorrectWithoutPrediction, with fixedIngredientOverwrites
    /// inserted just before the token. A parameter added to one of these signatures has to be added
    /// to the other to keep them aligned.
    /// </summary>
    List<IntermediateResult> CorrectWithoutPredictionWithFixedIngredientOverwrites(
        IList<JobMeasurement> physicalJobMeasurements,
        JobMeasurement targetJobMeasurement,
        JobSubstrate jobSubstrate,
        ColorantSet colorantSet,
        bool hasPermissionForBatchCorrectionAbsolute,
        DELTA_TYPE deltaType,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IngredientCombiList ingredientCombiExcludeLists,
        FixedIngredientOverwrites fixedIngredientOverwrites,
        CancellationToken ct);

    /// <summary>
    /// This takes an int count and an IReadOnlyList of IngredientCombiList in place of a single
    /// exclude list. desiredNumberOfCorrections sits before deltaType, so positional calls cannot
    /// copy the argument order used by the other three methods.
    /// </summary>
    List<IntermediateResult> CorrectWithVirtualRecipeCorrection(
        IList<JobMeasurement> physicalJobMeasurements,
        JobMeasurement targetJobMeasurement,
        JobSubstrate jobSubstrate,
        ColorantSet colorantSet,
        bool hasPermissionForBatchCorrectionAbsolute,
        int desiredNumberOfCorrections,
        DELTA_TYPE deltaType,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<IngredientCombiList> excludeLists,
        CancellationToken ct);
}
