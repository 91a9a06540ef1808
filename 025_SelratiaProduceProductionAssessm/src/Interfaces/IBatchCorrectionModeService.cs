/*
 * Picks an optional batch correction mode for an assessment type and correction option, and maps
 * batch settings onto the assessment's correction and formulation enums.
 */
using Selratia.Domain.Constants;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Interfaces;

public interface IBatchCorrectionModeService
{
    BatchCorrectionMode? GetBatchCorrectionModes(AssessmentTypeEnum assessmentTypeEnum, BatchCorrectionTypeEnum assessmentCorrectionOptions);

    BatchCorrectionTypeEnum MapBatchCorrectionType(BatchAdditionTypeSafe additionType, BatchCorrectionModeTypeSafe batchCorrectionMode);

    FormulationTypeEnum MapFormulationType(FormulationTypeSafe formulationType);
}
