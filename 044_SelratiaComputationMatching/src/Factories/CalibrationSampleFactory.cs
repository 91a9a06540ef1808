/*
 * Builds a CalibrationSample from a recipe Sample and a spectral measurement, which is either
 * fetched through SpectrumMeasurementService for a spectrum condition or passed in directly.
 * Before anything is copied, the recipe is checked for a substrate, a thickness and valid
 * concentrations, and in volumetric mode the densities are checked as well. The measurement fields
 * and the recipe's identity are copied as they are. Ingredient concentrations come from the
 * recipe's solid recipes unchanged, or are converted to volumetric content through
 * IVolumetricGravimetricService using each ingredient's density.
 */
using Measurement = Selratia.Computation.Matching.Domain.Measurement;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Computation;

namespace Selratia.Computation.Matching.Factories;

public class CalibrationSampleFactory
{
    private readonly SpectrumMeasurementService spectrumMeasurementService;
    private readonly IVolumetricGravimetricService volumetricGravimetricService;

    [DInject]
    public CalibrationSampleFactory(SpectrumMeasurementService spectrumMeasurementService, IVolumetricGravimetricService volumetricGravimetricService)
    {
        this.spectrumMeasurementService = spectrumMeasurementService;
        this.volumetricGravimetricService = volumetricGravimetricService;
    }

    /// <summary>
    /// The measurement is looked up for the sample under the given spectrum condition, and the
    /// other overload then does all validation and mapping.
    /// </summary>
    public CalibrationSample Create(Sample calibrationSample, Dictionary<Guid, double> ingredientDensities, SpectrumCondition spectrumCondition, bool volumetric)
    {
        return Create(calibrationSample, ingredientDensities, spectrumMeasurementService.GetMeasurement(calibrationSample, spectrumCondition), volumetric);
    }

    public CalibrationSample Create(Sample recipe, Dictionary<Guid, double> ingredientDensities, Measurement measurement, bool volumetric)
    {
        // Densities are only needed for the volumetric conversion, so they are validated only
        // then; in gravimetric mode the dictionary is never read.
        if (volumetric)
        {
            Validate(ingredientDensities);
        }

        // Validation runs before the object is built, so the null-forgiving .Value reads of
        // SubstrateOid and Thickness below never meet an empty nullable.
        Validate(recipe);

        return new CalibrationSample
        {
            Oid = recipe.Oid,
            Name = recipe.Name,
            RemissionOverWhite = measurement.RemissionOverWhite,
            RemissionOverBlack = measurement.RemissionOverBlack,
            BandpassCorrected = measurement.BandpassCorrected,
            NumberOfMeasurements = measurement.NumberOfMeasurements,
            SubstrateOid = recipe.SubstrateOid!.Value,
            Topcoat = recipe.Topcoat!.GetValueOrDefault(),
            Thickness = recipe.Thickness!.Value,
            TargetTiter = 0,
            IngredientConcentrations = GetIngredientConcentrations(recipe, ingredientDensities, volumetric)
        };
    }

    /// <summary>
    /// Any density below double.Epsilon fails, so zero and negative values are rejected, while an
    /// empty dictionary passes. Only the densities present are checked, not whether every
    /// ingredient has one.
    /// </summary>
    private static void Validate(Dictionary<Guid, double> ingredientDensities)
    {
        if (ingredientDensities.Any(i => i.Value < double.Epsilon))
        {
            throw new ApplicationException("All ingredients should have a positive density.");
        }
    }

    private static void Validate(Sample calibrationSample)
    {
        if (!calibrationSample.SubstrateOid.HasValue)
        {
            throw new ApplicationException($"The calibration sample {calibrationSample.Name}, {calibrationSample.Oid} has no substrate.");
        }

        if (!calibrationSample.Thickness.HasValue)
        {
            throw new ApplicationException($"The calibration sample {calibrationSample.Name}, {calibrationSample.Oid} has no thickness.");
        }

        // A single solid recipe with a missing, negative, NaN or positive-infinite concentration
        // rejects the whole sample, which guarantees the Concentration!.Value reads in
        // GetIngredientConcentrations succeed.
        if (calibrationSample.SolidRecipes.Any(s => IsInvalidConcentration(s.Concentration)))
        {
            throw new ApplicationException($"The calibration sample {calibrationSample.Name}, {calibrationSample.Oid} has invalid concentrations.");
        }
    }

    private List<CalibrationSample.IngredientConcentration> GetIngredientConcentrations(Sample recipe, Dictionary<Guid, double> ingredientDensities, bool volumetric)
    {
        // Concentrations keep the order of SolidRecipes, and that order is what pairs them with
        // densities and with the converted values below.
        var ingredientConcentrations = recipe.SolidRecipes.Select(s => new CalibrationSample.IngredientConcentration
        {
            IngredientOid = s.IngredientOid,
            Concentration = s.Concentration!.Value
        }).ToList();

        if (!volumetric)
        {
            return ingredientConcentrations;
        }

        // Both arrays are built from the same list, so index i of the concentrations and of the
        // densities refers to the same ingredient. An ingredient missing from the dictionary makes
        // the indexer throw KeyNotFoundException.
        var volumeConcentrations = volumetricGravimetricService.FromSolidsToVolumetricContent(
            ingredientConcentrations.Select(i => i.Concentration).ToArray(),
            ingredientConcentrations.Select(i => ingredientDensities[i.IngredientOid]).ToArray());

        // Zip pairs each converted value back with its ingredient by position and stops at the
        // shorter of the two sequences.
        return ingredientConcentrations.Zip(volumeConcentrations, (i, v) => new CalibrationSample.IngredientConcentration
        {
            IngredientOid = i.IngredientOid,
            Concentration = v
        }).ToList();
    }

    /// <summary>
    /// Null, negative, NaN and positive infinity are invalid, and negative infinity is caught by
    /// the &lt; 0 test. NaN needs its own check because every comparison with NaN is false.
    /// Example: 0 is accepted, while -0.1 is rejected.
    /// </summary>
    internal static bool IsInvalidConcentration(double? concentration)
    {
        if (!concentration.HasValue)
        {
            return true;
        }

        var value = concentration.Value;
        return value < 0 || double.IsNaN(value) || double.IsPositiveInfinity(value);
    }
}
