using System;
using System.Collections.Generic;
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Produce.Cq.Entities.Common;

/// <summary>
/// Contains all necessary formulation parameters like weight, volume, etc.
/// </summary>
/// <remarks>Is used to group general settings together and pass them on as one object.</remarks>
public record CQFormulationParameters(Guid Oid, CQFORMULATION_TYPEEnum FormulationType, double Weight, double Volume,
    double? MasterBatchDosage, double MasterBatchProduction, double? PigmentLoadLimit, string MasterBatchCarrier,
    bool IsPhr, bool IsBinderAndWhiteCombined, double? ExistingBatchAmount,
    CQBatchCorrectionModeEnum BatchCalculationMode, double? Viscosity, CQVISCOSITY_UNITEnum? ViscosityUnit,
    bool? IsViscosityOn, CQINK_DISPLAY_TYPEEnum InkDisplayType, string InkTechnicalBinderName,
    double? InkTechnicalBinderConc, double ShotRounding, double ShotVolume, double ShotFraction, bool UseTintStrength,
    double? SubstrateFactor, double BatchAdditionLimit, bool ShowPercentage, int MaxAddPigmentsInCorrection,
    double BatchAdditionDeltaE, CQBATCH_ADDITION_TYPEEnum BatchAdditionType, bool BatchCorrAllowLeftovers,
    bool FixFormulationConcentration, Guid ThicknessDefinitionOid, string ThicknessDefinitionId, 
    string ThicknessDefinitionName, string ThicknessDefinitionInfo, double ThicknessDefinitionAbsoluteThickness,
    double ThicknessDefinitionRelativeThickness, CQTHICKNESS_UNITEnum ThicknessDefinitionUnitEnum,
    CQPrintProcessEnum ThicknessDefinitionPrintProcessEnum, CQThicknessDefinitionModeEnum ThicknessDefinitionModeEnum,
    Guid ThicknessDefinitionColorantSetOid, bool UseThicknessDefinition, CQMinMaxFixModeEnum MinMaxFixModeEnum,
    double CanSize, string ExternalOriginalData, CQWeightModeEnum? WeightModeEnum,
    bool KeepPigmentLoadDuringCorrection, IReadOnlyCollection<CQUnits> Units, bool ManuallyChanged)
{
    /// <summary>
    /// Creates a new instance of <see cref="CQFormulationParameters"/> with thickness definition.
    /// </summary>
    /// <param name="cqFormulationParameters">
    /// The base formulation-parameters to clone and modify.
    /// </param>
    /// <param name="newThicknessDefinitionOid">
    /// The object identifier of the new thickness definition.
    /// </param>
    /// <param name="newThicknessDefinitionId">
    /// The identifier of the thickness definition.
    /// </param>
    /// <param name="newThicknessDefinitionName">
    /// The display name of the thickness definition.
    /// </param>
    /// <param name="newThicknessDefinitionInfo">
    /// Additional metadata or descriptive information of the thickness definition.
    /// </param>
    /// <param name="newThicknessDefinitionUnitEnum">
    /// The measurement unit used for the absolute thickness value.
    /// </param>
    /// <param name="newThicknessDefinitionPrintProcessEnum">
    /// The printing process associated with this thickness definition.
    /// </param>
    /// <param name="newThicknessDefinitionModeEnum">
    /// The mode used to derive or normalize thickness calculations.
    /// </param>
    /// <param name="newThicknessDefinitionColorantSetOid">
    /// The identifier of the colorant set associated with this thickness definition.
    /// </param>
    /// <param name="newThicknessDefinitionRelativeThickness">
    /// The relative thickness value of the thickness definition.
    /// </param>
    /// <returns>
    /// A new <see cref="CQFormulationParameters"/> instance with an updated thickness definition.
    /// </returns>
    /// <remarks>
    /// This method follows an immutable “with”-pattern: the original instance is not modified.
    /// Instead, a new instance is returned with the updated thickness definition and automatically
    /// enabled <see cref="UseThicknessDefinition"/> flag.
    /// </remarks>
    public static CQFormulationParameters WithThicknessDefinition(
        CQFormulationParameters cqFormulationParameters,
        Guid newThicknessDefinitionOid,
        string newThicknessDefinitionId,
        string newThicknessDefinitionName,
        string newThicknessDefinitionInfo,
        CQTHICKNESS_UNITEnum newThicknessDefinitionUnitEnum,
        CQPrintProcessEnum newThicknessDefinitionPrintProcessEnum,
        CQThicknessDefinitionModeEnum newThicknessDefinitionModeEnum,
        Guid newThicknessDefinitionColorantSetOid,
        double newThicknessDefinitionRelativeThickness)
        => cqFormulationParameters with
        {
            UseThicknessDefinition = true,
            ThicknessDefinitionOid = newThicknessDefinitionOid,
            ThicknessDefinitionId = newThicknessDefinitionId,
            ThicknessDefinitionName = newThicknessDefinitionName,
            ThicknessDefinitionInfo = newThicknessDefinitionInfo,
            ThicknessDefinitionUnitEnum = newThicknessDefinitionUnitEnum,
            ThicknessDefinitionPrintProcessEnum = newThicknessDefinitionPrintProcessEnum,
            ThicknessDefinitionModeEnum = newThicknessDefinitionModeEnum,
            ThicknessDefinitionColorantSetOid = newThicknessDefinitionColorantSetOid,
            ThicknessDefinitionRelativeThickness = newThicknessDefinitionRelativeThickness
        };

    /// <summary>
    /// Creates a new instance of <see cref="CQFormulationParameters"/> without a thickness definition.
    /// </summary>
    /// <param name="cqFormulationParameters">
    /// The base formulation-parameters to clone and modify.
    /// </param>
    /// <param name="newThicknessDefinitionRelativeThickness">
    /// The relative thickness value to apply.
    /// </param>
    /// <returns>
    /// A new <see cref="CQFormulationParameters"/> instance with thickness definition cleared.
    /// </returns>
    /// <remarks>
    /// This operation follows an immutable transformation pattern and keeps all other formulation
    /// parameters unchanged.
    /// </remarks>
    public static CQFormulationParameters WithoutThicknessDefinition(
        CQFormulationParameters cqFormulationParameters,
        double newThicknessDefinitionRelativeThickness)
        => cqFormulationParameters with
        {
            UseThicknessDefinition = false,
            ThicknessDefinitionOid = Guid.Empty,
            ThicknessDefinitionId = string.Empty,
            ThicknessDefinitionName = string.Empty,
            ThicknessDefinitionInfo = string.Empty,
            ThicknessDefinitionUnitEnum = CQTHICKNESS_UNITEnum.millimeter,
            ThicknessDefinitionPrintProcessEnum = CQPrintProcessEnum.Unknown,
            ThicknessDefinitionModeEnum = CQThicknessDefinitionModeEnum.Relative,
            ThicknessDefinitionColorantSetOid = Guid.Empty,
            ThicknessDefinitionRelativeThickness = newThicknessDefinitionRelativeThickness
        };

    /// <summary>
    /// Creates a new instance of <see cref="CQFormulationParameters"/> with the given amount.
    /// </summary>
    /// <param name="cqFormulationParameters">
    /// The base formulation-parameters to clone and modify.
    /// </param>
    /// <param name="newAmount">
    /// The new amount.
    /// </param>
    /// <returns>
    /// A new <see cref="CQFormulationParameters"/> instance with amounts assigned to the given value.
    /// </returns>
    /// <remarks>
    /// This method follows an immutable “with”-pattern: the original instance is not modified.
    /// Instead, a new instance is returned with updated <see cref="Weight"/>, <see cref="Volume"/>
    /// and <see cref="MasterBatchProduction"/> values.
    /// </remarks>
    public static CQFormulationParameters WithAllAmounts(CQFormulationParameters cqFormulationParameters,
        double newAmount) =>
        cqFormulationParameters with { Weight = newAmount, Volume = newAmount, MasterBatchProduction = newAmount };

    /// <summary>
    /// Creates a new instance of <see cref="CQFormulationParameters"/> with updated ink display settings.
    /// </summary>
    /// <param name="cqFormulationParameters">
    /// The base formulation-parameters to clone and modify.
    /// </param>
    /// <param name="inkDisplayType">
    /// The new ink display type.
    /// </param>
    /// <param name="pigmentAndBinderAllowed">
    /// The new batch calculation mode.
    /// </param>
    /// <param name="batchAdditionType">
    /// The new batch addition type.
    /// </param>
    /// <param name="viscosity">
    /// The new viscosity.
    /// </param>
    /// <param name="ViscosityUnit">
    /// The new viscosity unit.
    /// </param>
    /// <returns>
    /// A new <see cref="CQFormulationParameters"/> instance with updated display, batch and viscosity settings.
    /// </returns>
    /// <remarks>
    /// This method follows an immutable “with”-pattern: the original instance is not modified.
    /// </remarks>
    public static CQFormulationParameters WithSettings(CQFormulationParameters cqFormulationParameters,
        CQINK_DISPLAY_TYPEEnum inkDisplayType, CQBatchCorrectionModeEnum pigmentAndBinderAllowed,
        CQBATCH_ADDITION_TYPEEnum batchAdditionType, double viscosity, CQVISCOSITY_UNITEnum ViscosityUnit) =>
        cqFormulationParameters with
        {
            InkDisplayType = inkDisplayType, BatchCalculationMode = pigmentAndBinderAllowed,
            BatchAdditionType = batchAdditionType, Viscosity = viscosity, ViscosityUnit = ViscosityUnit
        };

    /// <summary>
    /// Gets a specific amount of the current object.
    /// </summary>
    /// <param name="defaultAmount">Value returned if the formulation type has no amount of its own.</param>
    /// <param name="epsilon">The epsilon value in <see cref="CQFORMULATION_TYPEEnum.Shots"/> division.</param>
    /// <returns>Amount of the current object.</returns>
    public double GetAmount(double defaultAmount, double epsilon)
    {
        // Formulation types without a case below return defaultAmount unchanged. A new enum member
        // therefore gets the caller's default until a case is added for it.
        var amount = defaultAmount;
        switch (FormulationType)
        {
            case CQFORMULATION_TYPEEnum.Solid:
            // PigmentRatio deliberately falls through to Solid and reports Weight. Both types
            // therefore move together when Weight changes.
            case CQFORMULATION_TYPEEnum.PigmentRatio:
                {
                    amount = Weight;
                    break;
                }
            case CQFORMULATION_TYPEEnum.Volume:
                {
                    amount = Volume;
                    break;
                }
            case CQFORMULATION_TYPEEnum.Shots:
                {
                    // The shot weight is the shot volume divided by 1000 and then by the shot
                    // fraction. For example, a shot volume of 500 and a shot fraction of 2 give
                    // 500 / 1000 / 2 = 0.25, so a volume of 10 becomes 10 / 0.25 = 40 shots.
                    var shotWeight = ShotVolume / 1000d / ShotFraction;
                    // A shot weight whose magnitude is below epsilon would make the division below
                    // blow up towards infinity. The absolute value is tested, so a tiny negative
                    // result is caught as well as a tiny positive one.
                    if (Math.Abs(shotWeight) < epsilon)
                    {
                        // With a shot weight of 1 the division leaves the value unchanged, so the
                        // result falls back to the plain Volume instead of a huge shot count.
                        shotWeight = 1d;
                    }

                    // Shots are counted from Volume, not Weight, so changing Volume also changes
                    // the shot count. WithAllAmounts sets both Weight and Volume, so it affects
                    // this case too.
                    amount = Volume;
                    // This divides by the shot weight, which is always nonzero in magnitude here.
                    // It is either at least epsilon or was replaced by 1 above.
                    amount /= shotWeight;
                    break;
                }
            case CQFORMULATION_TYPEEnum.Weight:
                {
                    // The Weight type reports the same field as Solid and PigmentRatio, but it is
                    // kept as a separate case.
                    amount = Weight;
                    break;
                }
            // Masterbatch falls through to Concentrate. Both report MasterBatchProduction rather
            // than Weight or Volume, so changing Weight or Volume alone does not alter their
            // amount.
            case CQFORMULATION_TYPEEnum.Masterbatch:
            case CQFORMULATION_TYPEEnum.Concentrate:
                {
                    // MasterBatchDosage and ExistingBatchAmount are not used here. Only the
                    // production amount counts for these two types.
                    amount = MasterBatchProduction;
                    break;
                }
        }

        // No clamping or validation is applied. A negative or zero stored amount is returned as it
        // is.
        return amount;
    }
}
