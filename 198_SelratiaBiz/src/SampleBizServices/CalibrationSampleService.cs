/*
 * Answers which ingredients appear in samples flagged for calibration: whether one ingredient is
 * used, how many of a colorant set's ingredients are used, and an ingredient's position among
 * non-null entries. UsedIngredientsCount calls IsIngredientUsedInSelectedSamples once per set
 * ingredient, and the methods share no state.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Framework;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Biz.SampleBizServices;

public class CalibrationSampleService : ICalibrationSampleService
{
    public bool IsIngredientUsedInSelectedSamples(IList<Sample> calibrationSamples, Guid ingredientOid)
    {
        foreach (var sample in calibrationSamples)
        {
            // Null samples and samples whose SelectedCalibration is null or false are skipped.
            if (sample?.SelectedCalibration is not null)
            {
                if (sample.SelectedCalibration.Value)
                {
                    foreach (var solidRecipe in sample.SolidRecipes)
                    {
                        if (solidRecipe.IngredientOid != ingredientOid)
                        {
                            continue;
                        }
                        // A matching recipe counts if it is an Extender, or has a nonzero
                        // Concentration, or else a nonzero FormulationConcentration; a
                        // non-extender with null or zero in both is skipped.
                        if (solidRecipe.IngredientType != Specify.Domain.Models.ColorantSetAggregate.IngredientType.Extender
                            && (solidRecipe.Concentration is null || !solidRecipe.Concentration.Value.NotEqual(0.0d)))
                        {
                            if (solidRecipe.FormulationConcentration is null || !solidRecipe.FormulationConcentration.Value.NotEqual(0.0d))
                            {
                                continue;
                            }
                        }
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public int IngredientIndex(Ingredient[] ingredients, Guid ingredientRowHandle)
    {
        // The position counts only non-null entries, so for [A, null, B] searching B's Oid returns
        // 1.
        var ingredientIndex = -1;
        foreach (var ingredient in ingredients)
        {
            if (ingredient is not null)
            {
                ingredientIndex++;
                if (ingredient.Oid == ingredientRowHandle)
                {
                    break;
                }
            }
        }
        return ingredientIndex;
    }

    public int UsedIngredientsCount(IList<Sample> calibrationSamples, ColorantSet colorantSet)
    {
        // A null or empty ingredient list yields 0 without looking at the samples.
        if (colorantSet.ColorantSetIngredient is null || colorantSet.ColorantSetIngredient.Count is 0)
        {
            return 0;
        }
        return colorantSet.ColorantSetIngredient.Count(row => IsIngredientUsedInSelectedSamples(calibrationSamples, row.IngredientOid));
    }
}
