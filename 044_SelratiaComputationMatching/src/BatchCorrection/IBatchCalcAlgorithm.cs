/*
 * Contract for a batch-correction algorithm: Correct takes the target sample, fixed paste,
 * physical samples, pigments, substrates, lights, engine model, expert keys and formulation
 * parameters, and returns a corrected target sample. AbsoluteBatchCalculator implements it with a
 * simplex search.
 */
using System.Collections.Generic;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.ScientificEngine.Abstractions;
using ColibriTargetSampleDto = Selratia.Computation.Matching.Calculation.CalcSe.ColibriTargetSampleDto;

namespace Selratia.Computation.Matching.BatchCorrection
{
    public interface IBatchCalcAlgorithm
    {
        ColibriTargetSampleDto Correct(ColibriTargetSampleDto targetSampleDto, double[] fixedPaste, List<ColibriPhysicalSampleDto> physicalSampleDtos,
                                       List<ColibriPigmentDto> pigments, List<ColibriMeasuredSubstrateDto> substrates, List<LightDto> lights, ScientificEngineModel scientificEngineModel,
                                       List<ExpertKeyDto> expertKeys, IFormulationParameters fp);
    }
}
