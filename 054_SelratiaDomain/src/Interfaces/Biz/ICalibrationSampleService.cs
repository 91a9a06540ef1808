/*
 * Declares queries over calibration samples and ingredients: whether an ingredient Guid is used by
 * the samples, an ingredient's index in an array, and how many ingredients of a colorant set are
 * used.
 */
using System;
using System.Collections.Generic;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Domain.Interfaces.Biz;

public interface ICalibrationSampleService
{
    bool IsIngredientUsedInSelectedSamples(IList<Sample> calibrationSamples, Guid ingredientOid);
    int IngredientIndex(Ingredient[] ingredients, Guid ingredientRowHandle);
    int UsedIngredientsCount(IList<Sample> calibrationSamples, ColorantSet colorantSet);
}
