/*
 * Builds FormulationParameters entities. CreateEmpty and the colorant-set overload supply fixed
 * defaults, and the read-only overload copies each value from an existing parameters object. All
 * three call the long Create overload, which takes a fresh entity from the base factory and
 * assigns every field. The typed wrappers for batch correction mode and viscosity unit are
 * unwrapped to their enum values there, and a null thickness definition leaves the entity's own
 * value in place.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Biz.Factories;
using Selratia.Domain.Interfaces;
using Selratia.Framework.Architecture;
using Selratia.Spectrometer.Abstractions.Constants;
using System;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Biz.Factories.JobAggregate
{   
    public class FormulationParametersFactory : EntityFactoryBase<FormulationParameters>, IFormulationParametersFactory
    {
        /// <summary>
        /// Defaults for a blank entity: weight, volume, both master-batch values, pigment load
        /// limit and can size are 100, shot rounding is 1, shot volume 29.57, shot fraction 384,
        /// batch addition limit 10 and delta E 1, and leftovers are allowed. Existing batch amount,
        /// viscosity, ink display type, substrate factor and thickness definition are null.
        /// </summary>
        public FormulationParameters CreateEmpty()
        {
            return this.Create(FormulationTypeSafe.Default().TypeEnum,
                WeightMode.Default(),
                100,
                100,
                100,
                100,
                "",
                100,
                null,
                BatchCorrectionModeTypeSafe.Default(),
                null,
                ViscosityUnitObject.Default(),
                null,
                "",
                1,
                29.57,
                384,
                false,
                null,
                10,
                false,
                0,
                1,
                BatchAdditionTypeSafe.Default().TypeEnum,
                true,
                false,
                null,
                false,
                MinMaxFixMode.Default().Enum,
                100,
                false);
        }

        /// <summary>
        /// Copies an existing parameters object value by value. The typed batch correction mode and
        /// viscosity unit are rebuilt from their enums with FromEnumOrDefault, so a missing enum
        /// becomes the wrapper's default rather than null.
        /// </summary>
        public FormulationParameters Create(IReadOnlyFormulationParameters formulationParameters)
        {
            Check.ArgumentNullCheck(formulationParameters, nameof(formulationParameters), nameof(Create));

            // The argument must also implement IHasGetThicknessDefinition, because the thickness
            // definition is read through that interface. Otherwise the cast throws
            // InvalidCastException while the arguments are evaluated, before any entity is
            // created.
            return this.Create(formulationParameters.GetFormulationTypeOrDefault(),
            formulationParameters.GetWeightMode(),
            formulationParameters.GetWeightOrDefault(),
            formulationParameters.GetVolumeOrDefault(),
            formulationParameters.GetMasterBatchDosageOrDefault(),
            formulationParameters.GetMasterBatchProductionOrDefault(),
            formulationParameters.GetMasterBatchCarrier(),
            formulationParameters.GetPigmentLoadLimitOrDefault(),
            formulationParameters.GetExistingBatchAmount(),
            BatchCorrectionModeTypeSafe.FromEnumOrDefault(formulationParameters.GetBatchCorrectionModeOrDefault()),
            formulationParameters.GetViscosityOrDefault(),
            ViscosityUnitObject.FromEnumOrDefault(formulationParameters.GetViscosityUnitOrDefault()),
            formulationParameters.GetInkDisplayTypeOrDefault(),
            formulationParameters.GetInkTechnicalBinderName(),
            formulationParameters.GetShotRounding(),
            formulationParameters.GetShotVolume(),
            formulationParameters.GetShotFraction(),
            formulationParameters.GetUseTintStrength(),
            formulationParameters.GetSubstrateFactor(),
            formulationParameters.GetBatchAdditionLimit(),
            formulationParameters.GetShowPercentage(),
            formulationParameters.GetMaxAddPigmentsInCorrection(),
            formulationParameters.GetBatchAdditionDeltaE(),
            formulationParameters.GetBatchAdditionType(),
            formulationParameters.GetBatchCorrAllowLeftovers(),
            formulationParameters.GetFixFormulationConcentration(),
            ((IHasGetThicknessDefinition)formulationParameters).GetThicknessDefinition(),
            formulationParameters.GetUseThicknessDefinition(),
            formulationParameters.GetMinMaxFixModeEnum(),
            formulationParameters.GetCanSize(),
            formulationParameters.GetKeepPigmentLoadDuringCorrection());
        }

        /// <summary>
        /// Seeds parameters from a colorant set: viscosity, its unit, ink display type and
        /// technical binder name come from the set. The rest match CreateEmpty except for weight
        /// mode WeightOfTotal, batch correction NoBatchCorrection and a batch addition limit of 100
        /// instead of 10.
        /// </summary>
        public FormulationParameters Create(Domain.DbEntities.ColorantSetAggregate.ICommonColorantSetPreview colorantSet)
        {
            return this.Create(FormulationTypeSafe.Default().TypeEnum,
            WeightMode.WeightOfTotal,
            100,
            100,
            100,
            100,
            "",
            100,
            null,
            BatchCorrectionModeTypeSafe.NoBatchCorrection,
            colorantSet.GetDefaultViscosity(),
            colorantSet.GetDefaultViscosityUnit(),
            colorantSet.GetInkDisplayType(),
            colorantSet.GetTechnicalBinderName(),
            1,
            29.57,
            384,
            false,
            null,
            100,
            false,
            0,
            1,
            BatchAdditionTypeSafe.Default().TypeEnum,
            true,
            false,
            null,
            false,
            MinMaxFixMode.Default().Enum,
            100,
            false);
        }

        /// <summary>
        /// Every other creation path ends here. Arguments are stored field by field with no range
        /// checks, so a zero or negative value passes through unchanged.
        /// </summary>
        public FormulationParameters Create(FORMULATION_TYPE? formulationType,
            WeightMode weightMode,
            double? weight,
            double? volume,
            double? masterBatchDosage,
            double? masterBatchProduction,
            string masterBatchCarrier,
            double? pigmentLoadLimit,
            double? existingBatchAmount,
            BatchCorrectionModeTypeSafe batchCalculationMode,
            double? viscosity,
            ViscosityUnitObject viscosityUnit,
            INK_DISPLAY_TYPE? inkDisplayType,
            string inkTechnicalBinderName,
            double shotRounding,
            double shotVolume,
            double shotFraction,
            bool useTintStrength,
            double? substrateFactor,
            double batchAdditionLimit,
            bool showPercentage,
            int maxAddPigmentsInCorrection,
            double batchAdditionDeltaE,
            BATCH_ADDITION_TYPE batchAdditionType,
            bool batchCorrAllowLeftovers,
            bool fixFormulationConcentration,
            Domain.DbEntities.ColorantSetAggregate.ThicknessDefinition thicknessDefinition,
            bool useThicknessDefinition,
            MinMaxFixMode.MinMaxFixModeEnum minMaxFixModeEnum,
            double canSize,
            bool keepPigmentLoadDuringCorrection
            )
        {
            // Create() is the parameterless base-factory method, which supplies the fresh entity
            // that the assignments below fill in.
            var parameters = Create();
            parameters.FormulationType = formulationType;
            parameters.Weight = weight;
            parameters.SetWeightMode(weightMode);
            parameters.Volume = volume;
            parameters.MasterBatchDosage = masterBatchDosage;
            parameters.MasterBatchProduction = masterBatchProduction;
            parameters.MasterBatchCarrier = masterBatchCarrier;
            parameters.PigmentLoadLimit = pigmentLoadLimit;
            parameters.ExistingBatchAmount = existingBatchAmount;
            // A null mode wrapper leaves BatchCalculationMode null instead of falling back to a
            // default.
            parameters.BatchCalculationMode = batchCalculationMode?.ModeEnum;
            parameters.Viscosity = viscosity;
            // A null unit wrapper falls back to the unit that FromEnumOrDefault returns for a null
            // enum.
            parameters.ViscosityUnit = viscosityUnit?.Unit ?? ViscosityUnitObject.FromEnumOrDefault((VISCOSITY_UNIT?)null).Unit;
            parameters.InkDisplayType = inkDisplayType;
            parameters.InkTechnicalBinderName = inkTechnicalBinderName;
            parameters.ShotRounding = shotRounding;
            parameters.ShotVolume = shotVolume;
            parameters.ShotFraction = shotFraction;
            parameters.UseTintStrength = useTintStrength;
            parameters.SubstrateFactor = substrateFactor;
            parameters.BatchAdditionLimit = batchAdditionLimit;
            parameters.ShowPercentage = showPercentage;
            parameters.MaxAddPigmentsInCorrection = maxAddPigmentsInCorrection;
            parameters.BatchAdditionDeltaE = batchAdditionDeltaE;
            parameters.BatchAdditionType = batchAdditionType;
            parameters.BatchCorrAllowLeftovers = batchCorrAllowLeftovers;
            parameters.FixFormulationConcentration = fixFormulationConcentration;
            // A null thickness definition skips SetThicknessDefinition and keeps the value the
            // fresh entity already has. UseThicknessDefinition below is still assigned as passed.
            if (thicknessDefinition != null)
            {
                parameters.SetThicknessDefinition(thicknessDefinition);
            }
            parameters.UseThicknessDefinition = useThicknessDefinition;
            parameters.MinMaxFixModeEnum = minMaxFixModeEnum;
            parameters.CanSize = canSize;
            parameters.KeepPigmentLoadDuringCorrection = keepPigmentLoadDuringCorrection;

            return parameters;
        }
    }
}
