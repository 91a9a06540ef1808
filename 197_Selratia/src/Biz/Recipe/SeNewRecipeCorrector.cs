/*
 * Corrects a recipe in two stages. First, it builds a correction input DTO from the colorant set,
 * the target and the physical sample with their substrates, and the calculation, formulation,
 * combinatorics and spectrum settings. It then passes that DTO to the injected calculation service
 * and returns the service's CorrectionResult unchanged.
 */
using Selratia.Biz.Datasets;
using Selratia.Biz.Temporary;
using Selratia.BusinessObject;
using Selratia.Computation.Matching.Calculation;
using Selratia.Computation.Matching.Calculation.CalcSe;

namespace Selratia.Biz.Recipe
{
    public class SeNewRecipeCorrector
    {
        private SeCorrectionInputWrapper correctionInputWrapper;
        private ISelratiaCalc calc;

        /// <summary>
        /// Both dependencies are supplied by the caller and reused for every Correct call.
        /// </summary>
        public SeNewRecipeCorrector(SeCorrectionInputWrapper correctionInputWrapper, ISelratiaCalc calc)
        {
            this.correctionInputWrapper = correctionInputWrapper;
            this.calc = calc;
        }

        public CorrectionResult Correct(ColorantSetDS colorantSet,
                            SampleBO target,
                            SampleBO targetSubstrate,
                            SampleBO physicalSample,
                            SampleBO physicalSampleSubstrate,
                            CalculationParametersBO calculationParameters,
            FormulationParametersBO formulationParameters,
            CombinatoricsParametersBO combinatoricsParameters,
            SpectrumConditionsDS spectrumCondition)
        {
            var correctionInputDto = correctionInputWrapper.GetCorrectionInputDto(colorantSet,
                target, targetSubstrate, physicalSample, physicalSampleSubstrate, calculationParameters, formulationParameters,
                combinatoricsParameters, spectrumCondition);

            return calc.CalculateMatchingCorrectionResult(correctionInputDto);
        }
    }
}
