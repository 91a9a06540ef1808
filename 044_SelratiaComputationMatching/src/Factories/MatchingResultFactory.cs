/*
 * Builds the final MatchingResult of a matching run from a scientific-engine prediction, along one
 * of two paths. The PredictedRecipeDto path takes ingredients from the Colibri combinatorics input
 * by id. The PredictedSampleDto path selects pigments by the indices in the prediction and lines
 * them up with the prediction's parallel arrays. Both paths turn predicted amounts into
 * MatchingResult.Ingredient entries, drop insignificant ones through filter rules, and then price
 * the surviving list with the injected CostCalculator. Price lookups go through
 * GetCombinatoricsIngredient, which throws when an ingredient is absent from the combinatorics
 * parameters. The cost calculator is the only state the class holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Domain;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Framework.Collections;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Computation.Matching.Factories
{
    /// <summary>
    /// Creates MatchingResults that are the final results of the combinatorics process
    /// </summary>
    public class MatchingResultFactory
    {
        /// <summary>
        /// Shared by both Create paths and always applied after filtering, so Cost covers only the
        /// ingredients that end up in the result.
        /// </summary>
        private readonly Calculation.CostCalculator costCalculator;

        public MatchingResultFactory(Calculation.CostCalculator costCalculator)
        {
            this.costCalculator = costCalculator;
        }

        /// <summary>
        /// Creates a Instance of matching result
        /// </summary>
        /// <param name="predictedRecipe">the fetched recipe from the calcSe</param>
        /// <returns>the matching result</returns>
        public MatchingResult Create(
            PredictedRecipeDto predictedRecipe,
            ColibriCombinatoricsInputDto combinatoricsInput,
            IReadOnlyFormulationParameters formulationParameters,
            IReadonlyCombinatoricsParameters combinatoricsParameters
            )
        {
            // Ingredients are built first because Cost is derived from the filtered list below.
            var ingredients = CreateIngredients(predictedRecipe, combinatoricsInput, combinatoricsParameters);

            // In this path RecipeCode is always 0 and ContrastSpectrumFit is null when the
            // prediction has no contrast fit. Only a spectrum-based target color is accepted:
            // metamerism and inconsistency colors throw NotSupportedException, and any other type
            // throws ArgumentOutOfRangeException. Contrast stays null unless the target contrast
            // is a ConstraintContrastDto.
            var matching = new MatchingResult
            {
                Cost = costCalculator.CalculateCost(ingredients),
                RecipeCode = 0,
                Dosage = formulationParameters.GetDosageOrDefault(),
                Thickness = combinatoricsInput.Target.SampleConfig.thickness,
                ColorSpectrumFit = predictedRecipe.color_fit.predicted_color_spectrum,
            
                ContrastSpectrumFit =  predictedRecipe.contrast_fit?.predicted_contrast_spectrum,

                ColorSpectrum = combinatoricsInput.Target.Color switch
                {
                    ColibriColorWithSpectrumDto colorWithSpectrum => colorWithSpectrum.ColorWithSpectrumDto.spectrum,
                    ColibriColorWithMetamerismsDto colorWithMetamer => throw new NotSupportedException("Currently Colibri only uses the ColorWithSpectrumDto."),
                    ColibriColorWithColorInconsistencyDto colorInconsistency => throw new NotSupportedException("Currently Colibri only uses the ColorWithSpectrumDto."),
                    _ => throw new ArgumentOutOfRangeException()
                },
                Contrast = (combinatoricsInput.Target.Contrast as ConstraintContrastDto)?.target,
                MeasurementType = combinatoricsInput.Target.Substrate.GetMeasurementType(),
                Ingredients = ingredients,
            };

            return matching;
        }

        /// <summary>
        /// Converts each predicted ingredient amount into a result ingredient, then keeps only
        /// those worth reporting. Index, density and component are all found by the ingredient's
        /// position in the input ingredient set, whose Densities and Components are read at that
        /// same position.
        /// </summary>
        private List<MatchingResult.Ingredient> CreateIngredients(
            PredictedRecipeDto predicted,
            ColibriCombinatoricsInputDto combinatoricsInput,
            IReadonlyCombinatoricsParameters combinatoricsParameters)
        {
            // Maps each ingredient id to its position, e.g. ingredients [A, B, C] give {A:0, B:1,
            // C:2}, so B's component is Components[1]. ToDictionary throws if the ingredient set
            // holds the same id twice.
            var idToIndexMap = combinatoricsInput.IngredientSet.Ingredients
                .Select((ingredient, index) => (ingredient, index))
                .ToDictionary(i => i.ingredient.id, i => i.index);

            return predicted.ingredient_amounts
                .Select(ingredient =>
                {
                    // This throws ApplicationException when the combinatorics parameters lack the
                    // id, so every predicted ingredient needs an entry there, even one the filter
                    // will drop later.
                    var combinatoricsIngredient =
                        GetCombinatoricsIngredient(combinatoricsParameters, ingredient.ingredient_id);
                    // Here IsMandatory comes from the config's mandatory_list rather than the
                    // combinatorics parameters. A missing concentration entry throws instead of
                    // defaulting to zero.
                    return new MatchingResult.Ingredient
                    {
                        Oid = ingredient.ingredient_id,
                        Index = combinatoricsInput.IngredientSet.Ingredients.FindIndex(i =>
                            i.id == ingredient.ingredient_id),
                        IsMandatory = combinatoricsInput.Config.mandatory_list.Contains(ingredient.ingredient_id),
                        Price = combinatoricsIngredient.Price,
                        Density = combinatoricsInput.IngredientSet.Densities[
                            combinatoricsInput.IngredientSet.Ingredients.FindIndex(i =>
                                i.id == ingredient.ingredient_id)],
                        ExpertRating = 0,
                        Amount = ingredient.amount,
                        Addition = 0,
                        Concentration = (predicted.component_concentrations.FirstOrDefault(c =>
                                             c.guid == ingredient.ingredient_id) ??
                                         throw new ApplicationException(
                                             $"component_concentrations doesn't contain a component with oid {ingredient.ingredient_id}.")).concentration,
                        IsFixed = combinatoricsIngredient.IsIngredientFixed() ||
                                  combinatoricsIngredient.IsConcentrationFixed()
                    };
                })
                .Where(ingredient =>
                    ingredient.IsFixed ||
                    combinatoricsInput.Config.mandatory_list.Contains(ingredient.Oid) ||
                    ingredient.Concentration >= 0.00005 ||
                    ingredient.ExpertRating > 0 ||
                    combinatoricsInput.IngredientSet.Components[idToIndexMap[ingredient.Oid]].Config.component_type ==
                    ComponentType.custom)
                .ToList();
        }

        /// <summary>
        /// Reads the Mandatory flag from the combinatorics parameters. FilterIngredients uses it to
        /// keep mandatory pigments that would otherwise be excluded.
        /// </summary>
        private static bool IsMandatory(Guid ingredientOid,
            IReadonlyCombinatoricsParameters combinatoricsParameters) =>
            GetCombinatoricsIngredient(combinatoricsParameters, ingredientOid)?.Mandatory ?? false;

        /// <summary>
        /// Does a linear search for the first entry with the given oid and throws
        /// ApplicationException naming the oid when there is none.
        /// </summary>
        private static IReadonlyCombiParamIngredient GetCombinatoricsIngredient(
            IReadonlyCombinatoricsParameters combinatoricsParameters,
            Guid ingredientOid) =>
            combinatoricsParameters.GetIngredients().FirstOrDefault(i => i.IngredientOid == ingredientOid) ??
            throw new ApplicationException(
                $"Ingredient Oid {ingredientOid} was not found in CombinatoricsParameters.");

        /// <summary>
        /// Creates a Instance of matching result
        /// </summary>
        /// <param name="predicted">the fetched recipe from the calcSe</param>
        /// <param name="target">The target sample with the color to match</param>
        /// <returns>the matching result</returns>
        public MatchingResult Create(PredictedSampleDto predicted, ColibriTargetSampleDto target,
            ColibriMeasuredSubstrateDto substrate,
            List<ColibriPigmentDto> pigments,
            ColibriPhysicalSampleDto physicalSample,
            IReadonlyCombinatoricsParameters combinatoricsParameters,
            MatchingType matchingType)
        {
            // Unwraps the Colibri wrapper DTOs and delegates to the overload below.
            return Create(predicted, target.TargetSampleDto, substrate.MeasuredSubstrateDto, pigments, physicalSample, combinatoricsParameters, matchingType );
        }

        public MatchingResult Create(PredictedSampleDto predicted, TargetSampleDto target,
            MeasuredSubstrateDto substrate,
            List<ColibriPigmentDto> pigments,
            ColibriPhysicalSampleDto physicalSample,
            IReadonlyCombinatoricsParameters combinatoricsParameters,
            MatchingType matchingType)
        {
            // predicted.pig holds indices into pigments, and only its first predicted.pigs entries
            // count. Each pigment is paired with its position in the prediction's arrays, e.g. pig
            // [4, 1, 7] with pigs 2 gives (pigments[4], 0) and (pigments[1], 1).
            var finalIngredients = predicted.pig
                .Take(predicted.pigs)
                .Select((pig, i) => (pig: pigments[pig], i))
                .ToList();

            var ingredients = CreateIngredients(predicted, finalIngredients, physicalSample, combinatoricsParameters, matchingType);

            // For TRANSMISSION measurements the contrast fit is left null. For any other type,
            // predicted.rb_fit is used.
            var measurementType = substrate.measurement_type;

            // Recipe code, dosage and thickness come from the prediction, and the target supplies
            // the color spectrum and contrast.
            return new MatchingResult
            {
                Cost = costCalculator.CalculateCost(ingredients),
                RecipeCode = predicted.recipe_code,
                Dosage = predicted.dosage,
                Thickness = predicted.thickness,
                ColorSpectrumFit = predicted.rw_fit,
                ContrastSpectrumFit = measurementType == MeasurementType.TRANSMISSION ? null : predicted.rb_fit,
                ColorSpectrum = target.rw,
                Contrast = target.contrast,
                MeasurementType = measurementType,
                Ingredients = ingredients
            };
        }

        /// <summary>
        /// Only Combinatorics results are filtered. LocalReMatching and RecipeReMatching keep every
        /// selected pigment, and any other matching type throws ArgumentOutOfRangeException.
        /// </summary>
        private List<MatchingResult.Ingredient> CreateIngredients(
            PredictedSampleDto predicted,
            IEnumerable<(ColibriPigmentDto pig, int i)> ingredients,
            ColibriPhysicalSampleDto physicalSample,
            IReadonlyCombinatoricsParameters combinatoricsParameters,
            MatchingType matchingType)
        {
            IEnumerable<(ColibriPigmentDto pig, int i)> filteredIngredients = matchingType switch
            {
                MatchingType.Combinatorics =>
                    FilterIngredients(predicted, combinatoricsParameters, ingredients),
                MatchingType.LocalReMatching or MatchingType.RecipeReMatching =>
                    ingredients,
                _ => throw new ArgumentOutOfRangeException(nameof(matchingType), matchingType, null)
            };

            return CreateIngredients(predicted, physicalSample, combinatoricsParameters, filteredIngredients);
        }

        /// <summary>
        /// Position i.i indexes the prediction's parallel arrays code, paste and conc. Mandatory is
        /// read from pot[0] == 1 and fixed from fix == 1, while price still requires a
        /// combinatorics parameters entry. FilterIngredients is lazy, so its conditions run only
        /// when ToList here enumerates.
        /// </summary>
        private static List<MatchingResult.Ingredient> CreateIngredients(PredictedSampleDto predicted, ColibriPhysicalSampleDto physicalSample, IReadonlyCombinatoricsParameters combinatoricsParameters, IEnumerable<(ColibriPigmentDto pig, int i)> ingredients)
        {
            // Addition is the predicted paste minus what the physical sample already holds. For
            // example, a predicted 12 with 5 already present gives 7, and a pigment absent from
            // the sample gives 12. Without a physical sample Addition is 0.
            return ingredients
                .Select(i => new MatchingResult.Ingredient
                {
                    Oid = i.pig.PigmentDto.config.guid,
                    Index = i.i,
                    IsMandatory = i.pig.PigmentDto.pot[0] == 1,
                    Price = GetCombinatoricsIngredient(combinatoricsParameters, i.pig.PigmentDto.config.guid).Price,
                    Density = i.pig.PigmentDto.formulation_parameter.density,
                    ExpertRating = predicted.code[i.i],
                    Amount = predicted.paste[i.i],

                    // ADDITION
                    Addition = physicalSample != null ? predicted.paste[i.i] - GetCurrentAmount(i.i) : 0,

                    Concentration = predicted.conc[i.i],
                    IsFixed = i.pig.PigmentDto.fix == 1
                })
                .ToList();

            // Looks up the pigment index predicted.pig[j] in the physical sample's pig list and
            // returns the paste at that position, or 0 when absent. It is reached only when
            // physicalSample is non-null, so it never dereferences a null sample.
            double GetCurrentAmount(int j) // gets the current amount of bulk ingredient
            {
                var ci = physicalSample.PhysicalSampleDto.pig.FindIndex(p => p == predicted.pig[j]);
                return ci == -1 ? 0 : physicalSample.PhysicalSampleDto.paste[ci];
            }
        }



        /// <summary>
        /// Filters in two stages. The first keeps pigments that are fixed (fix == 1), have pot[0]
        /// == 1, a concentration of at least 0.00005, a positive expert code, or a custom component
        /// type. The second excludes pigments with fix == 6 unless they are mandatory in the
        /// combinatorics parameters or one of their parent_pigments appears among the values in
        /// predicted.pig.
        /// </summary>
        private static IEnumerable<(ColibriPigmentDto pig, int i)> FilterIngredients(PredictedSampleDto predicted,
            IReadonlyCombinatoricsParameters combinatoricsParameters,
            IEnumerable<(ColibriPigmentDto pig, int i)> ingredients)
        {
            return ingredients
                .Where(i =>
                    i.pig.PigmentDto.fix == 1 ||
                    i.pig.PigmentDto.pot[0] == 1 ||
                    predicted.conc[i.i] >= 0.00005 ||
                    predicted.code[i.i] > 0 ||
                    i.pig.PigmentDto.config.component_type == ComponentType.custom)
                .Where(i =>
                    IsMandatory(i.pig.PigmentDto.config.guid, combinatoricsParameters) ||
                    i.pig.PigmentDto.fix != 6 ||
                    i.pig.PigmentDto.parent_pigments.Any(p => predicted.pig.Contains(p)));
        }
    }
}
