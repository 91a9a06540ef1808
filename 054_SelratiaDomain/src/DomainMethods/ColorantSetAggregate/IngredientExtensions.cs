/*
 * Gathers the spectrum conditions an ingredient refers to. It takes one per optical data entry
 * first, then one per over-white spectrum in each measurement of each calibration's sample,
 * keeping that order and any duplicates.
 */
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.DomainMethods.ColorantSetAggregate;

public static class IngredientExtensions
{
    public static IList<SpectrumCondition> CollectSpectrumConditions(this Ingredient ingredient)
    {
        var result = new List<SpectrumCondition>();
        foreach (var opticalData in ingredient.OpticalDatas)
        {
            result.Add(opticalData.SpectrumCondition);
        }

        foreach (var ingredientCalibration in ingredient.IngredientCalibrations)
        {
            // Calibrations without a sample, or whose sample has null Measurements, add nothing.
            if (ingredientCalibration.Sample?.Measurements != null)
            {
                foreach (var measurement in ingredientCalibration.Sample.Measurements)
                {
                    foreach (var overwhiteSpectrum in measurement.SpectraOverWhite)
                    {
                        result.Add(overwhiteSpectrum.SpectrumCondition);
                    }
                }
            }
        }

        return result;
    }
}
