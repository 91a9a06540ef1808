/*
 * Computes new recipe combinations in two stages. First, the combinatorics input wrapper turns the
 * colorant set, target, substrate, parameter objects, spectrum conditions and exclude list into
 * one input DTO. Then the recipe calculator computes the CombinatoricsResult from that DTO.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Computation.Matching.Calculation;
using Selratia.Domain.Abstractions.Factory;
using Selratia.ScientificEngine.Abstractions;

namespace Selratia.Biz.Recipe
{
    public class SeNewRecipeCalculator
    {
        private readonly SeCombinatoricsInputWrapper combinatoricsInputWrapper;
        private readonly NewRecipeCalculator recipeCalculator;
        /// <summary>
        /// Both collaborators are resolved once from the service locator and reused for every
        /// Calculate call.
        /// </summary>
        public SeNewRecipeCalculator()
        {
            combinatoricsInputWrapper = ServiceLocator.ObjectFactory.Create<SeCombinatoricsInputWrapper>();
            recipeCalculator = ServiceLocator.ObjectFactory.Create<NewRecipeCalculator>();
        }

        public CombinatoricsResult Calculate(ColorantSetDS colorantSet,
                            SampleBO target, SampleBO substrate,
                            CalculationParametersBO calculationParameters,
                            FormulationParametersBO formulationParameters,
                            CombinatoricsParametersBO combinatoricsParameters,
                            SpectrumConditionsDS spectrumCondition,
                            CombiListDto excludeList)
        {
            // Calculate needs formulationParameters to hold at least one FormulationParameter row,
            // because only the first row is passed on together with the combinatorics parameters.
            var combinatoricsInputDto = combinatoricsInputWrapper.GetCombinatoricsInputDto(colorantSet,
                target,
                substrate,
                calculationParameters,
                formulationParameters,
                combinatoricsParameters,
                spectrumCondition,
                excludeList);

            return recipeCalculator.Calculate(combinatoricsInputDto,
                formulationParameters.FormulationParameter[0],
                combinatoricsParameters);
        }
    }
}
