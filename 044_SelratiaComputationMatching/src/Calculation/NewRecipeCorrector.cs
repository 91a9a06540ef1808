/*
 * Computes a recipe correction from a target and the physically measured samples. The wrapper
 * merges the colorant set, target, samples, parameters and spectrum condition into one correction
 * input DTO. The engine's CorrectionResult is then handed back unchanged.
 */
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.Computation.Matching.Calculation;

public class NewRecipeCorrector (
    CorrectionInputWrapper correctionInputWrapper,
    ISelratiaCalc calc)
{
    public CorrectionResult Correct(ColorantSet colorantSet, 
        Standard target, 
        IList<Sample> physicalSamples, 
        CalculationParameters calculationParameters, 
        FormulationParameters formulationParameters, 
        CombinatoricsParameters combinatoricsParameters, 
        SpectrumCondition spectrumCondition)
    {
        ColibriCorrectionInputDto correctionInput = correctionInputWrapper.GetCorrectionInputDto(
            colorantSet, 
            target,
            physicalSamples, 
            calculationParameters, 
            formulationParameters, 
            combinatoricsParameters,
            spectrumCondition);

        // Unlike the other calculators here, no error envelope is unwrapped in this class;
        // whatever the engine returns goes straight to the caller.
        return calc.CalculateMatchingCorrectionResult(correctionInput);
    }
}
