/*
 * Declares how correction results are ranked. One method picks a single IntermediateResult from a
 * list, given a batch correction type and an optional target contrast. The other returns a
 * filtered, ordered sequence.
 */
using Selratia.Domain.Computation;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface ICorrectionResultCriteriaService
{
    IntermediateResult GetBestCorrectionResult(
        BatchCorrectionTypeEnum batchCorrectionTypeEnum, 
        List<IntermediateResult> intermediateResults,
        double? targetContrast);
    IEnumerable<IntermediateResult> FilterAndSortByDeltaEWithOffsetRange(IReadOnlyList<IntermediateResult> intermediateResults);
}
