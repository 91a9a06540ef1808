/*
 * Declares the contract for correcting a recipe. Each method takes the recipe with its spectrum
 * condition, colorant set, a backing and a physical-sample backing, and a cancellation token, and
 * returns a list. The New and Internal methods share one parameter list, and each has a variant
 * that adds a FixedIngredientOverwrites. Virtual correction takes several exclude lists and a
 * desired number of corrections. The ink-film-thickness method pairs each result with a thickness
 * definition.
 */
using Selratia.Domain.Computation;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.DbEntities.SampleAggregate;
using System.Collections.Generic;
using System.Threading;

namespace Selratia.Domain.Interfaces.Computation;

public interface IRecipeCorrector
{
    /// <summary>
    /// Takes a single IngredientCombiList of excluded combinations. The two
    /// Ingredient_UserGroup_Price lists are passed separately, as prices and as concentration
    /// factors.
    /// </summary>
    List<IntermediateResult> NewCorrectRecipe(Recipe recipe, SpectrumCondition spectrumCondition,
        ColorantSet colorantSet, Substrate backing, Substrate physicalSampleBacking,
        bool calledFromManualEditor, bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IngredientCombiList ingredientCombiExcludeLists, CancellationToken ct);

    /// <summary>
    /// Takes the same inputs as NewCorrectRecipe, with a FixedIngredientOverwrites inserted just
    /// before the cancellation token.
    /// </summary>
    List<IntermediateResult> NewCorrectRecipeWithFixedIngredientOverwrites(Recipe recipe, SpectrumCondition spectrumCondition,
        ColorantSet colorantSet, Substrate backing, Substrate physicalSampleBacking,
        bool calledFromManualEditor, bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IngredientCombiList ingredientCombiExcludeLists,
        FixedIngredientOverwrites fixedIngredientOverwrites,
        CancellationToken ct);

    /// <summary>
    /// Its parameter list matches NewCorrectRecipe exactly, so a caller can switch between the two
    /// without reshaping its arguments.
    /// </summary>
    List<IntermediateResult> InternalCorrectRecipe(Recipe recipe, SpectrumCondition spectrumCondition,
        ColorantSet colorantSet, Substrate backing, Substrate physicalSampleBacking,
        bool calledFromManualEditor, bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IngredientCombiList ingredientCombiExcludeLists,
        CancellationToken ct);

    /// <summary>
    /// The Internal counterpart that takes the extra FixedIngredientOverwrites, mirroring
    /// NewCorrectRecipeWithFixedIngredientOverwrites.
    /// </summary>
    List<IntermediateResult> InternalCorrectRecipeWithFixedIngredientOverwrites(Recipe recipe, SpectrumCondition spectrumCondition,
        ColorantSet colorantSet, Substrate backing, Substrate physicalSampleBacking,
        bool calledFromManualEditor, bool hasPermissionForBatchCorrectionAbsolute,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IngredientCombiList ingredientCombiExcludeLists,
        FixedIngredientOverwrites fixedIngredientOverwrites,
        CancellationToken ct);

    /// <summary>
    /// Adds allowAdditionalColorants and desiredNumberOfCorrections to the shared inputs. It takes
    /// a read-only list of exclude lists rather than a single one.
    /// </summary>
    List<IntermediateResult> VirtualRecipeCorrection(Recipe recipe, SpectrumCondition spectrumCondition,
        ColorantSet colorantSet, Substrate backing, Substrate physicalSampleBacking,
        bool calledFromManualEditor, bool hasPermissionForBatchCorrectionAbsolute,
        bool allowAdditionalColorants, int desiredNumberOfCorrections,
        IReadOnlyList<Ingredient_UserGroup_Price> ingredientPrices,
        IReadOnlyList<Ingredient_UserGroup_Price> concentrationFactors,
        IReadOnlyList<IngredientCombiList> excludeLists, CancellationToken ct);

    /// <summary>
    /// Takes no price lists, no exclude lists and no manual-editor flag. Each tuple in the result
    /// pairs a ThicknessDefinition with an IntermediateResult.
    /// </summary>
    List<System.Tuple<ThicknessDefinition, IntermediateResult>> InkFilmThicknessRecipeCorrection(Recipe recipe,
        SpectrumCondition spectrumCondition, ColorantSet colorantSet, Substrate backing, Substrate physicalSampleBacking,
        bool hasPermissionForBatchCorrectionAbsolute, IReadOnlyList<ThicknessDefinition> thicknessDefinitions,
        CancellationToken ct);

}
