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
    Absolute,
    AdjustToBatch,
    AllCorrection,
    CorrectedAmount,
    ForcedColorant,
    Jit,
    MinimalAmount,
    MinimalBatchVariation,
    None,
    StartWithTargetAmount,
    UseTarget,
    WithBinderWithAdditive,
    BatchAbsoluteWithBinder, BatchAbsoluteWithBinderAndRejectIfIncomease,
}
