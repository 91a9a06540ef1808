using System.Collections.Generic;
using Selratia.Computation.Matching.Calculation.CalcSe;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.ScientificEngine.Abstractions;
using SelratiaTargetSampleDto = Selratia.Computation.Matching.Calculation.CalcSe.SelratiaTargetSampleDto;

namespace Selratia.Computation.Matching.BatchCorrection
{
    /// <summary>
    /// Strategy for correcting a batch recipe towards its target colour.
    /// </summary>
    public interface IBatchCalcAlgorithm
    {
        /// <summary>
        /// Returns a corrected copy of the target sample; fixedPaste supplies amounts for
        /// non-variable colorants and anchors for connected ones.
        /// </summary>
        SelratiaTargetSampleDto Correct(SelratiaTargetSampleDto targetSampleDto, double[] fixedPaste, List<SelratiaPhysicalSampleDto> physicalSampleDtos,
                                       List<SelratiaPigmentDto> pigments, List<SelratiaMeasuredSubstrateDto> substrates, List<LightDto> lights, ScientificEngineModel scientificEngineModel,
                                       List<ExpertKeyDto> expertKeys, IFormulationParameters fp);
    }
}
