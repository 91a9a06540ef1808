/*
 * Converts ingredient amounts between solids (mass) shares and volumetric shares using densities,
 * always renormalizing to a 100 percent total. The array overloads work on plain numbers. The
 * sample overloads read and write the ordered solid recipes of a sample in place. The DTO helpers
 * look up pigment densities by index to turn an engine-predicted volumetric recipe back into
 * gravimetric content.
 */
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Domain;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Calculation;

public class VolumetricGravimetricService : IVolumetricGravimetricService
{
    /// <summary>
    /// Volume share is solids divided by density, normalized. For example, solids [50, 50] with
    /// densities [1, 2] give volumes 50 and 25, total 75, so the result is [66.67, 33.33].
    /// </summary>
    public double[] FromSolidsToVolumetricContent(double[] solids, double[] density)
    {
        var count = solids.Length;

        var result = new double[count];
        var totalContent = 0d;

        for (var i = 0; i < count; i++)
        {
            // Densities below double.Epsilon (zero or negative) are replaced by 1 directly in the
            // caller's density array.
            if (density[i] < double.Epsilon) density[i] = 1d;

            totalContent += solids[i] / density[i];
        }

        for (var i = 0; i < count; i++)
        {
            result[i] = (solids[i] / density[i]) / totalContent * 100d;
        }

        return result;
    }

    /// <summary>
    /// Mass share is volume times density, normalized. For example, [50, 50] with densities [1, 2]
    /// give 50 and 100, total 150, so the result is [33.33, 66.67].
    /// </summary>
    public double[] FromVolumetricContentToSolids(double[] volumetricContent, double[] density)
    {
        var count = volumetricContent.Length;

        var result = new double[count];
        var totalContent = 0d;

        for (var i = 0; i < count; i++)
        {
            if (density[i] < double.Epsilon) density[i] = 1d;

            totalContent += volumetricContent[i] * density[i];
        }

        for (var i = 0; i < count; i++)
        {
            result[i] = volumetricContent[i] * density[i] / totalContent * 100d;
        }

        return result;
    }

    /// <summary>
    /// Reads each recipe's content with flag true and writes the mass-weighted share back with flag
    /// false; a null sample or no recipes does nothing.
    /// </summary>
    public void FromVolumetricContentToSolids(ISamplePoco? sample)
    {
        var ingredients = sample?.GetOrderedSolidRecipes()?.ToArray();

        if (ingredients is null || ingredients.Length == 0)
        {
            return;
        }

        var totalContent = 0d;

        var content = new double[ingredients.Length];

        for (var i = 0; i < content.Length; i++)
        {
            var solidRecipe = ingredients[i];

            // Unlike the array overloads, this density is used without a zero guard.
            content[i] += solidRecipe.GetContent(true) * solidRecipe.GetIngredientDensityOrDefault();
            totalContent += content[i];
        }

        var normalization = 100d / totalContent;
        for (var i = 0; i < content.Length; i++)
        {
            ingredients[i].SetContent(content[i] * normalization, false);
        }
    }

    /// <summary>
    /// Converts each sample in turn, in place.
    /// </summary>
    public void FromSolidsToVolumetricContent(IEnumerable<ISamplePoco> samples)
    {
        foreach (var sample in samples)
        {
            FromSolidsToVolumetricContent(sample);
        }
    }

    /// <summary>
    /// The mirror of the overload above: it reads with flag false, divides by density and writes
    /// with flag true. A null recipe entry throws.
    /// </summary>
    public void FromSolidsToVolumetricContent(ISamplePoco? sample)
    {
        var ingredients = sample?.GetOrderedSolidRecipes()?.ToArray();

        if (ingredients is null || ingredients.Length == 0)
        {
            return;
        }

        var totalContent = 0d;

        var content = new double[ingredients.Length];

        for (var i = 0; i < content.Length; i++)
        {
            var solidRecipe = ingredients[i];
            if (solidRecipe is null) throw new Exception("solidRecipe is null!");

            content[i] = solidRecipe.GetContent(false) / solidRecipe.GetIngredientDensityOrDefault();
            totalContent += content[i];
        }

        var normalization = 100d / totalContent;
        for (var i = 0; i < content.Length; i++)
        {
            ingredients[i].SetContent(content[i] * normalization, true);
        }
    }

    /// <summary>
    /// indices maps result positions to entries in pigments, so result[i] is the density of
    /// pigments[indices[i]].
    /// </summary>
    public double[] GetPigmentDensities(List<ColibriPigmentDto> pigments, int[] indices)
    {
        var result = new double[indices.Length];
        for (var i = 0; i < indices.Length; i++)
        {
            result[i] = pigments[indices[i]].PigmentDto.formulation_parameter.density;
        }

        return result;
    }

    /// <summary>
    /// The predicted sample's pig indices pick the densities that match its conc values.
    /// </summary>
    public double[] ConvertToGravimetric(List<ColibriPigmentDto> pigments, PredictedSampleDto sample)
    {
        var volumetricContent = sample.conc;
        var pigmentDensities = GetPigmentDensities(pigments, sample.pig);
        return FromVolumetricContentToSolids(volumetricContent, pigmentDensities);
    }

    public PredictedSampleDto GetPredictedSampleDtoInGravimetric(
        PredictedSampleDto predictedSampleDto,
        List<ColibriPigmentDto> pigments,
        bool isVolumetric
    )
    {
        // Non-volumetric samples are returned as the same instance; otherwise a copy with only
        // conc replaced is returned.
        if (!isVolumetric) return predictedSampleDto;

        var result = predictedSampleDto with { conc = ConvertToGravimetric(pigments, predictedSampleDto) };
        return result;
    }
}
