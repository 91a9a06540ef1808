namespace Selratia.Produce.ProductionAssessment.Domain.Enums;

/// <summary>
/// Batch correction type.
/// </summary>
public enum BatchCorrectionTypeEnum
{
    /// <summary>
    /// Minimal addition without binder
    /// </summary>
    MinimalAdditionNoBinder,
    /// <summary>
    /// Minimal addition with binder
    /// </summary>
    MinimalAdditionWithBinder,
    /// <summary>
    /// Target total amount
    /// </summary>
    TargetTotalAmount,
    Absolute, // used by 025_SelratiaProduceProductionAssessm
    AdjustToBatch, // used by 025_SelratiaProduceProductionAssessm
    AllCorrection, // used by 025_SelratiaProduceProductionAssessm
    CorrectedAmount, // used by 025_SelratiaProduceProductionAssessm
    ForcedColorant, // used by 025_SelratiaProduceProductionAssessm
    Jit, // used by 025_SelratiaProduceProductionAssessm
    MinimalAmount, // used by 025_SelratiaProduceProductionAssessm
    MinimalBatchVariation, // used by 025_SelratiaProduceProductionAssessm
    None, // used by 025_SelratiaProduceProductionAssessm
    StartWithTargetAmount, // used by 025_SelratiaProduceProductionAssessm
    UseTarget, // used by 025_SelratiaProduceProductionAssessm
    WithBinderWithAdditive, // used by 025_SelratiaProduceProductionAssessm
    // used by 149_SelratiaUI
    BatchAbsoluteWithBinder, BatchAbsoluteWithBinderAndRejectIfIncomease,
}
