/*
 * Maps between correction-related enums and type-safe values. It derives a domain batch correction
 * mode from the assessment type and the batch correction type. It also derives a batch correction
 * type from an addition type and a correction mode, and a formulation type from a type-safe
 * formulation value. Unsupported inputs throw exceptions rather than returning a default.
 */
using Selratia.Domain.Constants;
using Selratia.Produce.ProductionAssessment.Client.Interfaces;
using Selratia.Produce.ProductionAssessment.Domain.Enums;

namespace Selratia.Produce.ProductionAssessment.Client.Services;

public class BatchCorrectionModeService : IBatchCorrectionModeService
{
    public Selratia.Domain.Constants.BatchCorrectionMode? GetBatchCorrectionModes( AssessmentTypeEnum assessmentTypeEnum, BatchCorrectionTypeEnum assessmentCorrectionOptions)
    {
        // Only batch assessments get a correction mode, and every other assessment type yields
        // null.
        switch (assessmentTypeEnum)
        {
            case AssessmentTypeEnum.Batch:
                return GetBatchCorrectionMode(assessmentCorrectionOptions);
            default:
                return null;
        }
    }

    private Selratia.Domain.Constants.BatchCorrectionMode GetBatchCorrectionMode( BatchCorrectionTypeEnum batchCorrectionTypeEnum)
    {
        switch (batchCorrectionTypeEnum)
        {
            case BatchCorrectionTypeEnum.MinimalAdditionNoBinder:
                return Selratia.Domain.Constants.BatchCorrectionMode.PigmentAdditionOnly;
            // Both binder variants map to the same domain mode, so the mapping cannot be reversed
            // through this method.
            case BatchCorrectionTypeEnum.MinimalAdditionWithBinder:
            case BatchCorrectionTypeEnum.WithBinderWithAdditive:
                return Selratia.Domain.Constants.BatchCorrectionMode.PigmentAndBinderAllowed;

            default:
                // Any value outside the three handled cases throws, including values added to the
                // enum later.
                throw new ArgumentOutOfRangeException(nameof(batchCorrectionTypeEnum), batchCorrectionTypeEnum, null);
        }
    }

    public BatchCorrectionTypeEnum MapBatchCorrectionType(
        BatchAdditionTypeSafe additionType,
        BatchCorrectionModeTypeSafe batchCorrectionMode)
    {
        // An addition of type ToFormulation takes precedence over the correction mode, which is
        // not consulted in that case.
        if (additionType == BatchAdditionTypeSafe.ToFormulation)
        {
            return BatchCorrectionTypeEnum.WithBinderWithAdditive;
        }

        // The binder flag decides between the two minimal-addition variants.
        if (!batchCorrectionMode.IsWithBinder)
        {
            return BatchCorrectionTypeEnum.MinimalAdditionNoBinder;
        }

        return BatchCorrectionTypeEnum.MinimalAdditionWithBinder;
    }

    public FormulationTypeEnum MapFormulationType(FormulationTypeSafe formulationType)
    {
        var temp = formulationType.TypeEnum;

        switch (temp)
        {
            case FORMULATION_TYPE.BATCH:
                return FormulationTypeEnum.Batch;

            case FORMULATION_TYPE.RECIPE:
                return FormulationTypeEnum.Recipe;

            case FORMULATION_TYPE.PIGMENT:
                // Pigment formulations are rejected with a general Exception that names the
                // display name. Other unknown values get ArgumentOutOfRangeException below.
                throw new Exception($"formulation type '{formulationType.DisplayName}' not supported");

            default:
                throw new ArgumentOutOfRangeException(nameof(formulationType), formulationType.TypeEnum.ToString());
        }
        
    }
}
