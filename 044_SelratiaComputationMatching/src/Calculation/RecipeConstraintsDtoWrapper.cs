/*
 * Turns formulation and combinatorics parameters into constraint DTOs for the scientific engine,
 * and refers to every ingredient by its position in a MatchingIngredientSet. The two public recipe
 * builders map each ingredient Oid to its position and re-key the combinatorics entries by that
 * position. They then gather component constraints, ingredient amount constraints and ingredient
 * relations from private static helpers that share the map and the re-keyed entries. The
 * correction builder differs from the combinatorics builder only by adding the batch-addition
 * limit constraint. GetTargetIngredientAmount is separate: it picks which positions count toward
 * the target amount according to the weight mode. The class keeps no state, so calls may come in
 * any order.
 */
using Selratia.Computation.Matching.Domain;
using Selratia.Computation.Matching.Factories;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Exceptions;
using Selratia.ScientificEngine.Abstractions;
using System.Collections.Immutable;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using ItemRatioDto = Selratia.ScientificEngine.Abstractions.ItemRatioDto;

namespace Selratia.Computation.Matching.Calculation;

public class RecipeConstraintsDtoWrapper
{
    /// <summary>
    /// Builds one absolute-value constraint that requires the chosen ingredient positions to add up
    /// to the formulation's target amount. Each weight mode selects a different set of positions,
    /// and every mode uses the same target.
    /// </summary>
    public AbsoluteValueConstraintDto GetTargetIngredientAmount(MatchingIngredientSet ingredientSet,
        IReadOnlyFormulationParameters formulationParameters)
    {
        // Only the enum part of the weight mode drives the choice. Any enum value not listed below
        // throws ArgumentOutOfRangeException.
        WeightMode.WeightModeEnum weightMode = formulationParameters.GetWeightMode().Enum;

        // For example, take ingredients [Ink, Binder, Ink] with WeightOfTotal. The positions are
        // {0,1,2}. Under WeightOfInks the positions are {0,1,2} as well, because the Binder sits
        // at position 1.
        return weightMode switch
        {
            WeightMode.WeightModeEnum.WeightOfTotal => ConstraintFactory.GetIngredientAbsoluteValueConstraint(
                Enumerable.Range(0, ingredientSet.MatchingIngredients.Count).ToArray(),
                SampleFormulationService.GetTargetAmount(formulationParameters)),
            WeightMode.WeightModeEnum.WeightOfInks => ConstraintFactory.GetIngredientAbsoluteValueConstraint(
                getInkIndices(ingredientSet).ToArray(),
                SampleFormulationService.GetTargetAmount(formulationParameters)),
            WeightMode.WeightModeEnum.WeightOfBase => ConstraintFactory.GetIngredientAbsoluteValueConstraint(
                getInkIndices(ingredientSet).Concat(getBaseIndices(ingredientSet)).ToArray(),
                SampleFormulationService.GetTargetAmount(formulationParameters)),
            WeightMode.WeightModeEnum.WeightOfInks_NG => throw new ScientificEngineException(0,
                "New Scientific Engine Correction does not support Weight Of Inks mode.", -1),
            _ => throw new ArgumentOutOfRangeException()
        };

        // Because && binds tighter than ||, this keeps every Ink and also a Binder, but only when
        // that Binder sits at position 1.
        static IEnumerable<int> getInkIndices(MatchingIngredientSet ingredientSet)
        {
            return ingredientSet.MatchingIngredients
                .Select((ingredient, index) => (ingredient, index))
                .Where(i => i.ingredient.IngredientType == IngredientType.Ink ||
                            i.ingredient.IngredientType == IngredientType.Binder && i.index == 1)
                .Select(i => i.index);
        }

        // Selects by color group rather than ingredient type. WeightOfBase concatenates these
        // positions after the ink positions without removing any that appear in both.
        static IEnumerable<int> getBaseIndices(MatchingIngredientSet ingredientSet)
        {
            return ingredientSet.MatchingIngredients
                .Select((ingredient, index) => (ingredient, index))
                .Where(i => i.ingredient.ColorGroup == ColorGroup.Base)
                .Select(i => i.index);
        }
    }

    /// <summary>
    /// Assembles the combinatorics recipe constraints. The item-relation list is always empty, and
    /// the attached-ingredient relations go in the last argument.
    /// </summary>
    public RecipeConstraintsDto GetRecipeConstraintsDtoForCombinatorics(
        MatchingIngredientSet ingredientSet,
        IReadonlyCombinatoricsParameters combinatoricsParameters,
        IReadOnlyFormulationParameters formulationParameters,
        AmountType amountType)
    {
        bool recipeAmountsInVolume = SampleFormulationService.IsByVolume(formulationParameters);

        // Maps each ingredient Oid to its position in Ingredients. ToDictionary throws
        // ArgumentException if two ingredients share an Oid.
        IReadOnlyDictionary<Guid, int> ingredientsMap =
            ingredientSet.Ingredients.Select((ingredient, index) => (index, ingredient.Oid))
                .ToDictionary(i => i.Oid, i => i.index);

        // Re-keys the combinatorics entries by ingredient position, so every helper below emits
        // constraints that use positions rather than Oids.
        ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> orderedCombinatoricsIngredients =
            OrderCombinatoricsIngredientsBasedOnIngredientSet(ingredientsMap,
                combinatoricsParameters.GetIngredients());

        // The fixed-amount constraints come before the without-binder constraints. A binder that
        // is also fixed therefore gets two fixed-amount constraints.
        return new RecipeConstraintsDto(
            GetAllComponentConstraints(combinatoricsParameters, formulationParameters, orderedCombinatoricsIngredients),
            GetFixedIngredientAmountConstraints(orderedCombinatoricsIngredients, amountType)
                .Concat(GetWithoutBinderConstraints(orderedCombinatoricsIngredients, formulationParameters, amountType))
                .ToList(),
            new List<ItemRelationDto>(),
            GetIngredientRelations(ingredientSet, ingredientsMap, orderedCombinatoricsIngredients,
                    combinatoricsParameters.AttachedIngredients, recipeAmountsInVolume)
                .ToList());
    }

    /// <summary>
    /// Same pipeline as the combinatorics builder, plus the batch-addition limit-percent constraint
    /// placed between the fixed-amount and without-binder constraints.
    /// </summary>
    public RecipeConstraintsDto GetRecipeConstraintsDtoForCorrection(
        MatchingIngredientSet ingredientSet,
        IReadonlyCombinatoricsParameters combinatoricsParameters,
        IReadOnlyFormulationParameters formulationParameters,
        AmountType amountType)
    {
        bool isByVolume = SampleFormulationService.IsByVolume(formulationParameters);

        IReadOnlyDictionary<Guid, int> ingredientsMap =
            ingredientSet.Ingredients.Select((ingredient, index) => (index, ingredient.Oid))
                .ToDictionary(i => i.Oid, i => i.index);

        ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients =
            OrderCombinatoricsIngredientsBasedOnIngredientSet(ingredientsMap,
                combinatoricsParameters.GetIngredients());

        return new RecipeConstraintsDto(
            GetAllComponentConstraints(combinatoricsParameters, formulationParameters, combinatoricsIngredients),
            GetFixedIngredientAmountConstraints(combinatoricsIngredients, amountType)
                .Concat(GetLimitPercentConstraints(combinatoricsIngredients, formulationParameters, amountType))
                .Concat(GetWithoutBinderConstraints(combinatoricsIngredients, formulationParameters, amountType))
                .ToList(),
            new List<ItemRelationDto>(),
            GetIngredientRelations(ingredientSet, ingredientsMap, combinatoricsIngredients,
                    combinatoricsParameters.AttachedIngredients, isByVolume)
                .ToList());
    }

    /// <summary>
    /// Concatenates the per-component bounds or fixes, the master-batch pigment load, and the
    /// binder pigment load, in that order. ToList runs the lazy helpers, so any
    /// ArgumentOutOfRangeException from an unsupported mode is raised here.
    /// </summary>
    private static List<ConstraintDto> GetAllComponentConstraints(
        IReadonlyCombinatoricsParameters combinatoricsParameters,
        IReadOnlyFormulationParameters formulationParameters,
        ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients)
    {
        return GetComponentConstraints(combinatoricsIngredients, formulationParameters)
            .Concat(GetMasterBatchPigmentLoadConstraint(combinatoricsIngredients, formulationParameters))
            .Concat(GetPigmentLoadConstraint(combinatoricsIngredients, combinatoricsParameters.SumLimits))
            .ToList();
    }

    /// <summary>
    /// Returns a lazy sequence with one relation for each attached ingredient. Each relation lists
    /// a ratio to every parent of that attached ingredient that is in the calculation.
    /// </summary>
    private static IEnumerable<ItemRelationDto> GetIngredientRelations(
        MatchingIngredientSet ingredientSet,
        IReadOnlyDictionary<Guid, int> ingredientsMap,
        ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients,
        IEnumerable<IReadOnlyAttachedIngredient> attachedIngredients,
        bool recipeAmountsInVolume)
    {
        // Attachments are dropped when their parent Oid is unknown. The indexer throws
        // KeyNotFoundException if the parent position has no combinatorics entry.
        return attachedIngredients
            .Where(a => ingredientsMap.TryGetValue(a.ParentIngredientOid, out int parentIndex)
                        && combinatoricsIngredients[parentIndex].GetIsInCalculation())
            .GroupBy(a => a.IngredientOid)
            .Select(attached =>
            {
                // Throws ApplicationException when the attached ingredient's own Oid is not in the
                // ingredient set.
                int ingredientIndex = GetIngredientIndexOrThrow(ingredientsMap, attached.Key);
                var ingredientRatioDtos = attached.Select(a =>
                    {
                        int parentIngredientIndex =
                            GetIngredientIndexOrThrow(ingredientsMap, a.ParentIngredientOid);
                        int ingredientIndex = GetIngredientIndexOrThrow(ingredientsMap, a.IngredientOid);
                        // This variable holds the main-component factor of the attached
                        // ingredient, not of the parent.
                        double parentFactorToMainComponent =
                            ingredientSet.GetMainComponentAmountFactor(ingredientIndex, recipeAmountsInVolume);
                        double factorToMainComponent =
                            ingredientSet.GetMainComponentAmountFactor(parentIngredientIndex, recipeAmountsInVolume);
                        // The ratio is converted onto the main-component basis. For example, with
                        // parent factor 2, Ratio 10, attached factor 1 and ParentPercentage 50,
                        // the result is 2·10/(1·50) = 0.4. A zero denominator gives infinity or
                        // NaN, because double division does not throw.
                        double globalIngredientRatio =
                            (factorToMainComponent * a.Ratio / (parentFactorToMainComponent * a.ParentPercentage));
                        return ConstraintFactory.GetIngredientRatio(parentIngredientIndex, globalIngredientRatio);
                    })
                    .ToList();
                return ConstraintFactory.GetIngredientRelation(ingredientIndex, ingredientRatioDtos);
            });
    }

    private static IEnumerable<ConstraintDto> GetFixedIngredientAmountConstraints(
        ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients,
        AmountType amountType)
    {
        // Each fixed ingredient is pinned to its current amount, read in the unit chosen by
        // amountType.
        return combinatoricsIngredients.Where(i => i.Value.IsIngredientFixed())
            .Select(i => ConstraintFactory.GetFixedIngredientAmountConstraint(i.Key, i.Value.GetAmount(amountType.Enum)));
    }

    private static IEnumerable<ConstraintDto> GetWithoutBinderConstraints(
        ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients,
        IReadOnlyFormulationParameters formulationParameters,
        AmountType amountType)
    {
        // The binder constraints apply only in batch-absolute-without-binder correction mode. In
        // every other mode the sequence is empty.
        if (formulationParameters.GetBatchCorrectionModeOrDefault() != BatchCorrectionMode.BatchAbsoluteWithoutBinder)
        {
            return Enumerable.Empty<ConstraintDto>();
        }

        // Pins every binder to its current amount, so only non-binder amounts can change in the
        // correction.
        return combinatoricsIngredients.Where(i => i.Value.GetIngredientTypeSafeOrDefault() == IngredientTypeSafe.Binder)
            .Select(i => ConstraintFactory.GetFixedIngredientAmountConstraint(i.Key, i.Value.GetAmount(amountType.Enum)));
    }

    private static IEnumerable<ConstraintDto> GetLimitPercentConstraints(
        ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients,
        IReadOnlyFormulationParameters formulationParameters,
        AmountType amountType)
    {
        // Adds a constraint only when the batch addition type is LIMIT_PERCENT.
        if (formulationParameters.GetBatchAdditionType() != BATCH_ADDITION_TYPE.LIMIT_PERCENT)
        {
            return Enumerable.Empty<ConstraintDto>();
        }

        // The upper bound is the current total increased by the limit percentage. For example, a
        // limit of 20 and amounts summing to 50 give (0.2 + 1)·50 = 60, with a lower bound of 0.
        return new[]
        {
            ConstraintFactory.GetAbsoluteBoundsConstraints(combinatoricsIngredients.Select((_, index) => index)
                .ToArray(), 0, ((formulationParameters.GetBatchAdditionLimit() / 100d) + 1) * combinatoricsIngredients
                .Sum(i => i.Value.GetAmount(amountType.Enum)))
        };
    }

    private static IEnumerable<ConstraintDto> GetComponentConstraints(
        ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients,
        IReadOnlyFormulationParameters formulationParameters)
    {
        // A limit of 0 or 100 means no constraint. The small tolerances absorb floating-point
        // noise, so only fixed concentrations or real limits produce a constraint.
        return combinatoricsIngredients
            .Where(i => i.Value.IsConcentrationFixed() || i.Value.LowConcLimit > 0.000001 ||
                        i.Value.UpperConcLimit < 99.999999)
            .Select(i => i.Value.IsConcentrationFixed()
                ? formulationParameters.GetMinMaxFixModeEnum() switch
                {
                    MinMaxFixMode.MinMaxFixModeEnum.Absolute => ConstraintFactory.GetAbsoluteFixedComponentsConstraint(
                        i.Key, i.Value.FixConc),
                    MinMaxFixMode.MinMaxFixModeEnum.Relative => ConstraintFactory.GetRelativeFixedComponentsConstraint(
                        i.Key, i.Value.FixConc),
                    _ => throw new ArgumentOutOfRangeException()
                }
                : formulationParameters.GetMinMaxFixModeEnum() switch
                {
                    MinMaxFixMode.MinMaxFixModeEnum.Absolute => ConstraintFactory.GetAbsoluteBoundsConstraints(
                        new[] { i.Key }, i.Value.LowConcLimit, i.Value.UpperConcLimit),
                    MinMaxFixMode.MinMaxFixModeEnum.Relative => ConstraintFactory.GetRelativeComponentBoundsConstraints(
                        i.Key, i.Value.LowConcLimit, i.Value.UpperConcLimit),
                    _ => throw new ArgumentOutOfRangeException()
                });
    }

    private static IEnumerable<ConstraintDto> GetPigmentLoadConstraint(
        ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients,
        ISumLimits sumLimits)
    {
        // Free optimization needs no binder pigment-load constraint, so the iterator ends without
        // yielding anything.
        if (sumLimits.BinderLimitsOptimizationMode == PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION)
        {
            yield break;
        }

        int[] binderIndices = GetBinderIndices(combinatoricsIngredients);

        // FIXED holds the binder pigment load at BinderFix, and OPTIMIZATION_WITHIN_LIMITS keeps
        // it between BinderLower and BinderUpper. Because the method is an iterator, an unknown
        // mode throws only when the sequence is enumerated.
        yield return sumLimits.BinderLimitsOptimizationMode switch
        {
            PIGMENT_OPTIMIZATION_MODE.FIXED => ConstraintFactory.GetFixedPigmentLoadConstraints(binderIndices,
                sumLimits.BinderFix),
            PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS => ConstraintFactory.GetPigmentLoadRangeConstraints(binderIndices,
                sumLimits.BinderLower, sumLimits.BinderUpper),
            _ => throw new ArgumentOutOfRangeException()
        };
    }

    private static IEnumerable<ConstraintDto> GetMasterBatchPigmentLoadConstraint(
        ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients,
        IReadOnlyFormulationParameters formulationParameters)
    {
        // Only master-batch formulations get this constraint.
        if (!SampleFormulationService.IsMasterBatch(formulationParameters))
        {
            yield break;
        }

        int[] pigmentIndices = GetPigmentIndices(combinatoricsIngredients);

        // Limits the pigment load of all non-binder positions to between 0 and the formulation's
        // master-batch pigment load.
        yield return ConstraintFactory.GetPigmentLoadRangeConstraints(pigmentIndices, 0,
            SampleFormulationService.GetMasterBatchPigmentLoad(formulationParameters));
    }

    private static int[] GetPigmentIndices(ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients)
    {
        // Every entry that is not a binder counts as a pigment, including entries whose type falls
        // back to a default.
        return combinatoricsIngredients
            .Where(i => i.Value.GetIngredientTypeSafeOrDefault() != IngredientTypeSafe.Binder)
            .Select(i => i.Key).ToArray();
    }

    private static int[] GetBinderIndices(ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient> combinatoricsIngredients)
    {
        // Returns binder positions in ascending order, because the dictionary is sorted by
        // position.
        return combinatoricsIngredients
            .Where(i => i.Value.GetIngredientTypeSafeOrDefault() == IngredientTypeSafe.Binder)
            .Select(i => i.Key).ToArray();
    }

    private static ImmutableSortedDictionary<int, IReadonlyCombiParamIngredient>
        OrderCombinatoricsIngredientsBasedOnIngredientSet(
            IReadOnlyDictionary<Guid, int> ingredientMap,
            IEnumerable<IReadonlyCombiParamIngredient> combinatoricsParametersIngredients)
    {
        // Combinatorics entries whose Oid is not in the ingredient set are dropped. The remaining
        // entries are keyed by position, so enumeration follows ingredient-set order.
        return combinatoricsParametersIngredients.Where(i => ingredientMap.ContainsKey(i.IngredientOid))
            .ToImmutableSortedDictionary(i => ingredientMap[i.IngredientOid], i => i);
    }

    /// <summary>
    /// Looks up an ingredient's position and turns a missing Oid into an ApplicationException that
    /// names the Oid.
    /// </summary>
    private static int GetIngredientIndexOrThrow(IReadOnlyDictionary<Guid, int> ingredientsMap, Guid ingredientOid)
    {
        if (!ingredientsMap.TryGetValue(ingredientOid, out int ingredientIndex))
        {
            throw new ApplicationException($"Ingredient with oid {ingredientOid} was not found!");
        }

        return ingredientIndex;
    }
}
