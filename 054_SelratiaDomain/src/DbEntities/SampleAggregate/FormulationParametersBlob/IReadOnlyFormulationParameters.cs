/*
 * Read-only formulation settings covering formulation type, weight mode, batch addition and
 * correction, master batch, pigment load, viscosity, ink display, dosing shots, can size and the
 * min/max/fix mode. Several values come as two getters, such as GetBatchAdditionLimitOrDefault
 * beside GetBatchAdditionLimit and GetBatchAdditionDeltaEOrDefault beside GetBatchAdditionDeltaE,
 * and implementers must supply each one.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

public interface IReadOnlyFormulationParameters : IHasGetThicknessDefinition
{
    FORMULATION_TYPE GetFormulationTypeOrDefault();
    WeightMode GetWeightMode();
    BATCH_ADDITION_TYPE GetBatchAdditionType();
    double GetBatchAdditionLimitOrDefault();
    double GetBatchAdditionDeltaEOrDefault();
    double GetVolumeOrDefault();
    double GetMasterBatchProductionOrDefault();
    double GetMasterBatchDosageOrDefault();
    double GetPigmentLoadLimitOrDefault();
    double GetWeightOrDefault();
    double GetViscosityOrDefault();
    VISCOSITY_UNIT GetViscosityUnitOrDefault();
    BatchCorrectionMode GetBatchCorrectionModeOrDefault();
    bool IsABatchCorrection();
    bool IsNotABatchCorrection();

    INK_DISPLAY_TYPE GetInkDisplayTypeOrDefault();
    double GetAmount();
    double GetDosageOrDefault();
    double GetShotVolume();
    double GetShotFraction();
    /// <summary>
    /// GetExistingBatchAmount and GetSubstrateFactor are the only nullable returns declared in this
    /// interface, so their callers must handle null.
    /// </summary>
    double? GetExistingBatchAmount();
    string GetMasterBatchCarrier();
    string GetInkTechnicalBinderName();
    double GetShotRounding();
    bool GetUseTintStrength();
    double? GetSubstrateFactor();
    double GetBatchAdditionLimit();
    bool GetShowPercentage();
    int GetMaxAddPigmentsInCorrection();
    double GetBatchAdditionDeltaE();
    bool GetBatchCorrAllowLeftovers();
    bool GetFixFormulationConcentration();
    /// <summary>
    /// This getter sits beside the inherited GetUseThicknessDefinitionOrDefault as a separate
    /// member.
    /// </summary>
    bool GetUseThicknessDefinition();
    MinMaxFixMode.MinMaxFixModeEnum GetMinMaxFixModeEnum();
    double GetCanSize();
    /// <summary>
    /// Unlike the other getters, this one takes the volumetric flag as input, so callers must pass
    /// the calculation's own setting.
    /// </summary>
    bool IsMinMaxFixModePossible(bool volumetric);
    bool GetKeepPigmentLoadDuringCorrection();
}
