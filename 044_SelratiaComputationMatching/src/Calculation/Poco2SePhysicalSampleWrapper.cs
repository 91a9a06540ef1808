/*
 * Builds the scientific engine's physical-sample DTO from a sample, one spectrum condition and a
 * pigment id array whose first entry is the binder. GetPhysicalSampleDto fetches the measurement
 * for that condition, filters the solid recipes with GetFilteredSolidRecipes, and feeds that one
 * list into the count, indices, contents and paste, so their entries line up.
 */
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Domain;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Computation.Matching.Calculation;

public class Poco2SePhysicalSampleWrapper
{
    private readonly SpectrumMeasurementService spectrumMeasurementService;

    [DInject]
    public Poco2SePhysicalSampleWrapper(SpectrumMeasurementService spectrumMeasurementService)
    {
        this.spectrumMeasurementService = spectrumMeasurementService;
    }

    public ColibriPhysicalSampleDto GetPhysicalSampleDto(Sample sample, Guid[] pigmentOids,
        SpectrumCondition specCondRow, CalculationParameters calculationParams,
        bool hasOpticalContact)
    {
        var measurement = spectrumMeasurementService.GetMeasurement(sample, specCondRow);
        var filteredSolidRecipes = GetFilteredSolidRecipes(sample, pigmentOids);

        // A recipe's index is its position in pigmentOids, so the binder gets 0 and an ingredient
        // missing from the array gets -1. The weight is 1/(deltaE + 0.1): a delta E of 0.9 gives
        // 1.0, and 0 gives 10. Without a delta E, the weight is 1.
        return new ColibriPhysicalSampleDto(new PhysicalSampleDto(measurement.NumberOfMeasurements,
            measurement.HasGloss, SampleConfigWrapper.GetSampleConfigDto(sample, hasOpticalContact),
            0,
            measurement.RemissionOverWhite,
            measurement.RemissionOverBlack,
            filteredSolidRecipes.Count,
            filteredSolidRecipes.Select(s => Array.FindIndex(pigmentOids, oid => oid == s.IngredientOid)).ToArray(),
            filteredSolidRecipes.Select(s => s.GetContentOrThrow(calculationParams.Volumetric)).ToArray(),
            measurement.IsTransmission, "",
            sample.PhysicalSampleDeltaE.HasValue ? 1.0 / (sample.PhysicalSampleDeltaE.Value + 0.1) : 1,
            GetPaste(filteredSolidRecipes)),
            specCondRow.GetBandpassCorrectedState()
                .ConvertToSpecify()
                .ConvertToCompute());
    }

    public List<ISolidRecipe> GetFilteredSolidRecipes(ISamplePoco sample, Guid[] pigmentOids)
    {
        var binderOid = pigmentOids[0];

        var sortedSolidRecipes = sample.GetOrderedSolidRecipes().ToArray();

        // Throws when the binder has no solid recipe. Otherwise the result is the binder followed
        // by the remaining recipes in sorted order, with effect and extender pigments left out.
        var binderSolidRecipe =
            sortedSolidRecipes.FirstOrDefault(s => s.IngredientOid == binderOid) ??
            throw new ApplicationException("Binder not found in solid recipes!");

        //Puts binder on top
        return sortedSolidRecipes.Where(s =>
                binderOid != s.IngredientOid && s.GetIngredientType() != IngredientType.Effectpigment &&
                s.GetIngredientType() != IngredientType.ExtenderPigment).Prepend(binderSolidRecipe)
            .ToList();
    }

    /// <summary>
    /// Returns weight amounts in the same order as the given recipes.
    /// </summary>
    public double[] GetPaste(IEnumerable<IReadonlySolidRecipe> solidRecipes)
    {
        return solidRecipes.Select(s => s.GetAmount(AmountTypeEnum.Weight)).ToArray();
    }
}
