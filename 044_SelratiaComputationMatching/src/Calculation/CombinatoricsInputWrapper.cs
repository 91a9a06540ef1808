/*
 * Puts together the scientific engine's combinatorics input for one target. A matching ingredient
 * set is built first from the colorant set and the parameters. The target, ingredient-set and
 * recipe-constraint wrappers each derive their part from that set. GetCombinatoricsConfigDto adds
 * the search configuration, which holds the exclusions and the parameter ingredients sorted into a
 * mandatory list and three pot lists.
 */
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.ScientificEngine.Abstractions;
using Selratia.Produce.Cq.Entities;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Computation.Matching.Factories;
using Selratia.Computation.Matching.Domain;

namespace Selratia.Computation.Matching.Calculation
{
    public class CombinatoricsInputWrapper
    {
        private readonly MatchingIngredientSetFactory ingredientSetFactory;
        private readonly TargetDtoWrapper targetDtoWrapper;
        private readonly IngredientSetDtoWrapper ingredientSetDtoWrapper;
        private readonly RecipeConstraintsDtoWrapper recipeConstraintsDtoWrapper;

        public CombinatoricsInputWrapper(MatchingIngredientSetFactory ingredientSetFactory, TargetDtoWrapper targetDtoWrapper, IngredientSetDtoWrapper ingredientSetDtoWrapper, RecipeConstraintsDtoWrapper recipeConstraintsDtoWrapper)
        {
            this.ingredientSetFactory = ingredientSetFactory;
            this.targetDtoWrapper = targetDtoWrapper;
            this.ingredientSetDtoWrapper = ingredientSetDtoWrapper;
            this.recipeConstraintsDtoWrapper = recipeConstraintsDtoWrapper;
        }

        public ColibriCombinatoricsInputDto GetCombinatoricsInputDto(ColorantSet colorantSet, Standard target, CalculationParameters calculationParameters, FormulationParameters formulationParameters, CombinatoricsParameters combinatoricsParameters, SpectrumCondition spectrumCondition, CombiListDto excludeList)
        {
            // The ingredient set is built before anything else because each later part reads it,
            // and the target DTO reads its HasOpticalContact flag.
            MatchingIngredientSet ingredientSet = ingredientSetFactory.CreateForCombinatorics(colorantSet, combinatoricsParameters, formulationParameters, calculationParameters.ScientificEngineModel, false, spectrumCondition);
            return new ColibriCombinatoricsInputDto(
                GetCombinatoricsConfigDto(ingredientSet, combinatoricsParameters, excludeList),
                targetDtoWrapper.GetTargetDto(target, calculationParameters, spectrumCondition, ingredientSet.HasOpticalContact),
                recipeConstraintsDtoWrapper.GetTargetIngredientAmount(ingredientSet, formulationParameters),
                ingredientSetDtoWrapper.GetIngredientSetDto(ingredientSet, formulationParameters.GetDosageOrDefault(), calculationParameters.Volumetric, SampleFormulationService.IsByVolume(formulationParameters)),
                recipeConstraintsDtoWrapper.GetRecipeConstraintsDtoForCombinatorics(ingredientSet, combinatoricsParameters, formulationParameters, colorantSet.GetAmountType()));
        }

        public CombinatoricsConfigDto GetCombinatoricsConfigDto(MatchingIngredientSet ingredientSet, IReadonlyCombinatoricsParameters combinatoricsParameters, CombiListDto excludeList)
        {
            // Maps each ingredient Oid to its position in the set; ToDictionary throws if the set
            // contains the same Oid twice.
            IReadOnlyDictionary<Guid, int> ingredientsMap = ingredientSet.Ingredients
                .Select((ingredient, index) => (index, ingredient.Oid))
                .ToDictionary(i => i.Oid, i => i.index);

            // Parameter ingredients that are not in the ingredient set are dropped. Example: with
            // A and B configured but only A in the set, every list below can contain only A.
            var combiParamIngredients = combinatoricsParameters.GetIngredients()
                .Where(i => ingredientsMap.ContainsKey(i.IngredientOid))
                .ToList();

            // The exclusion list is passed through unchanged. Each flag is tested on its own, so
            // an ingredient marked both Mandatory and Pot1 appears in both lists.
            return new CombinatoricsConfigDto(
                excludeList.excluded_combinations,
                combiParamIngredients.Where(i => i.Mandatory).Select(i => i.IngredientOid).ToList(),
                combiParamIngredients.Where(i => i.Pot1).Select(i => i.IngredientOid).ToList(),
                combiParamIngredients.Where(i => i.Pot2).Select(i => i.IngredientOid).ToList(),
                combiParamIngredients.Where(i => i.Pot3).Select(i => i.IngredientOid).ToList());
        }
    }
}
