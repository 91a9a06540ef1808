/*
 * Rebuilds FormulationParameters objects from stored blobs in two formats. The V1 path
 * decompresses a blob into a FormulationParametersDS dataset, applies two upgrade steps, and maps
 * the first FormulationParameter row and every Units row onto a new object, substituting defaults
 * for null columns. The V2 path decompresses into a stream and hands it straight to the
 * serialization service. CreateFormulationParameters is static and needs no injected services, so
 * it can map any in-memory dataset, such as one built by the save handler's CreateDataset.
 */
using System;
using Selratia.Domain.Abstractions.Constants;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Services;

namespace Selratia.Persistence.Common.Handlers.FormulationParametersHandler
{
    public class LoadFormulationParametersHandler
    {
        private readonly IStreamCompressor streamCompressor;
        private readonly ISerializationService serializationService;

        public LoadFormulationParametersHandler(IStreamCompressor streamCompressor, ISerializationService serializationService)
        {
            this.streamCompressor = streamCompressor;
            this.serializationService = serializationService;
        }

        public FormulationParameters CreateFormulationParametersFromBlobV1(string blob)
        {
            var ds = new FormulationParametersDS();
            // DeCompress fills the dataset passed to it, so the dataset has to exist before this
            // call.
            streamCompressor.DeCompress(ds, blob);
            
            // Both upgrades run after decompression and before mapping, so the mapping sees the
            // dataset only in its upgraded form.
            ds.UpgradeBatchAdditionLimits();
            ds.UpgradeBatchCorrAllowLeftovers();
            
            return CreateFormulationParameters(ds);
        }
        
        public static FormulationParameters CreateFormulationParameters(FormulationParametersDS ds)
        {
            var formulationParameters = new FormulationParameters();

            // Only row 0 is read, and any further rows are ignored. A dataset with no
            // FormulationParameter row yields an object that keeps its constructor defaults but
            // still receives the units below.
            if (ds.FormulationParameter.Count > 0)
            {
                var row = ds.FormulationParameter[0];

                
                // Each nullable column is tested with its IsXNull method first, because reading a
                // null column directly on a typed dataset row throws a StrongTypingException.
                formulationParameters.FormulationType = row.IsFormulationTypeNull() ? null : (Domain.Constants.FORMULATION_TYPE)row.FormulationType;
                
                // CreateDataset writes 0 for a null Weight, so after a V1 round trip a null Weight
                // reads back as 0, not null. The null branch here applies only to rows whose
                // column really is null; the same holds for the other numeric columns flattened on
                // save.
                formulationParameters.Weight = row.IsWeightNull() ? null : row.Weight;
                formulationParameters.Volume = row.IsVolumeNull() ? null : row.Volume;
                formulationParameters.MasterBatchDosage = row.IsMasterBatch_DosageNull() ? null : row.MasterBatch_Dosage;
                formulationParameters.MasterBatchProduction = row.IsMasterBatch_ProductionNull() ? null : row.MasterBatch_Production;
                formulationParameters.PigmentLoadLimit = row.IsPigmentLoadLimitNull() ? null : row.PigmentLoadLimit;
                // Text columns map null to String.Empty rather than to null, unlike the numeric
                // columns above.
                formulationParameters.MasterBatchCarrier = row.IsMasterBatch_CarrierNull() ? String.Empty : row.MasterBatch_Carrier;
                formulationParameters.IsPhr = row.IsPHR;
                formulationParameters.IsBinderAndWhiteCombined = row.IsBinderAndWhiteCombined;
                formulationParameters.ExistingBatchAmount = row.IsExistingBatchAmountNull() ? null : row.ExistingBatchAmount;
                formulationParameters.BatchCalculationMode = row.IsBatchCalculationModeNull() ? null : (Domain.Constants.BatchCorrectionMode)row.BatchCalculationMode;
                formulationParameters.Viscosity = row.IsViscosityNull() ? null : row.Viscosity;
                formulationParameters.ViscosityUnit = row.IsViscosityUnitNull() ? null : (Specify.Domain.Models.SampleAggregate.VISCOSITY_UNIT?)row.ViscosityUnit;
                formulationParameters.IsViscosityOn = row.IsIsViscosityOnNull() ? null: (bool?)row.IsViscosityOn;
                formulationParameters.InkDisplayType = row.IsInkDisplayTypeNull() ? null : (Domain.Constants.INK_DISPLAY_TYPE)row.InkDisplayType;
                formulationParameters.InkTechnicalBinderName = row.IsInk_TechnicalBinderNameNull() ? String.Empty : row.Ink_TechnicalBinderName;
                formulationParameters.InkTechnicalBinderConc = row.IsInk_TechnicalBinderConcNull() ? null : row.Ink_TechnicalBinderConc;
                formulationParameters.ShotVolume = row.ShotVolume;
                formulationParameters.ShotFraction = row.ShotFraction;
                formulationParameters.ShotRounding = row.ShotRounding;
                formulationParameters.UseTintStrength = row.UseTintStrength;
                formulationParameters.SubstrateFactor = row.IsSubstrateFactorNull() ? null : row.SubstrateFactor;
                // These numeric columns fall back to 0 instead of null, so a missing value cannot
                // be told apart from a stored zero.
                formulationParameters.BatchAdditionLimit = row.IsBatchAdditionLimitNull() ? 0 : row.BatchAdditionLimit;
                formulationParameters.ShowPercentage = row.ShowPercentage;
                formulationParameters.MaxAddPigmentsInCorrection = row.IsMaxAddPigmentsInCorrectionNull() ? 0 : row.MaxAddPigmentsInCorrection;
                formulationParameters.BatchAdditionDeltaE = row.IsBatchAdditionDeltaENull() ? 0 : row.BatchAdditionDeltaE;
                // The null check runs on the int column before the enum cast, so a missing
                // BatchAdditionType becomes the enum member whose value is 0.
                formulationParameters.BatchAdditionType = (Domain.Constants.BATCH_ADDITION_TYPE) ( row.IsBatchAdditionTypeNull() ? 0 : row.BatchAdditionType);
                // The boolean flags default in opposite directions. A missing
                // BatchCorrAllowLeftovers reads as true through the ||, while a missing
                // FixFormulationConcentration or UseThicknessDefinition reads as false through the
                // &&.
                formulationParameters.BatchCorrAllowLeftovers = row.IsBatchCorrAllowLeftoversNull() || row.BatchCorrAllowLeftovers;
                formulationParameters.FixFormulationConcentration = !row.IsFixFormulationConcentrationNull() && row.FixFormulationConcentration;
                formulationParameters.ThicknessDefinitionOid = row.IsThicknessDefinitionOidNull() ? Guid.Empty : row.ThicknessDefinitionOid;
                formulationParameters.ThicknessDefinitionId = row.IsThicknessDefinitionIdNull() ? string.Empty : row.ThicknessDefinitionId;
                formulationParameters.ThicknessDefinitionName = row.IsThicknessDefinitionNameNull() ? string.Empty : row.ThicknessDefinitionName;
                formulationParameters.ThicknessDefinitionInfo = row.IsThicknessDefinitionInfoNull() ? string.Empty : row.ThicknessDefinitionInfo;
                formulationParameters.ThicknessDefinitionAbsoluteThickness = row.IsThicknessDefinitionAbsoluteThicknessNull() ? 0 : row.ThicknessDefinitionAbsoluteThickness;
                // Missing enum columns here fall back to named members (microns, Offset, Absolute)
                // cast through int, not to value 0.
                formulationParameters.ThicknessDefinitionUnitEnum = (Specify.Domain.Models.SampleAggregate.THICKNESS_UNIT)(row.IsThicknessDefinitionUnitEnumNull() ? (int)Specify.Domain.Models.SampleAggregate.THICKNESS_UNIT.microns : row.ThicknessDefinitionUnitEnum);
                formulationParameters.ThicknessDefinitionPrintProcessEnum = (Domain.Constants.PrintProcessEnum)(row.IsThicknessDefinitionPrintProcessEnumNull() ? (int)Domain.Constants.PrintProcessEnum.Offset : row.ThicknessDefinitionPrintProcessEnum);
                formulationParameters.ThicknessDefinitionModeEnum = (Domain.Constants.ThicknessDefinitionModeEnum)(row.IsThicknessDefinitionModeEnumNull() ? (int)Domain.Constants.ThicknessDefinitionModeEnum.Absolute : row.ThicknessDefinitionModeEnum);
                formulationParameters.ThicknessDefinitionColorantSetOid = row.IsThicknessDefinitionColorantSetOidNull() ? Guid.Empty : row.ThicknessDefinitionColorantSetOid;
                formulationParameters.UseThicknessDefinition = !row.IsUseThicknessDefinitionNull() && row.UseThicknessDefinition;
                // A missing CanSize becomes 100.0 and a missing relative thickness becomes 1.0,
                // not 0.
                formulationParameters.CanSize = row.IsCanSizeNull() ? 100.0 : row.CanSize;
                formulationParameters.ExternalOriginalData = row.GetExternalOriginalData();
                formulationParameters.MinMaxFixMode = row.MinMaxFixMode;
                formulationParameters.ThicknessDefinitionRelativeThickness = row.IsThicknessDefinitionRelativeThicknessNull() ? 1.0 : row.ThicknessDefinitionRelativeThickness;
                // A missing WeightModeEnum becomes WeightMode.Undefined, not null, even though the
                // target is nullable. The save side also writes Undefined for a null weight mode,
                // so a null weight mode reads back as Undefined after a V1 round trip.
                formulationParameters.WeightModeEnum = row.IsWeightModeEnumNull() ? (Domain.Constants.WeightMode.WeightModeEnum?)Domain.Constants.WeightMode.Undefined.Enum :(Domain.Constants.WeightMode.WeightModeEnum)row.WeightModeEnum;
                formulationParameters.KeepPigmentLoadDuringCorrection = row.GetKeepPigmentLoadDuringCorrection();
            }

            // Every Units row is mapped in dataset order and appended, whether or not a
            // FormulationParameter row exists.
            foreach (var row in ds.Units)
            {
                // Units columns are copied one to one without null checks. On save, a null
                // IngredientType is written as -2, null fractions as 1.0 and null ShowIfZero flags
                // as false, so those nulls come back as these values.
                var units = new Units();
                units.IngredientType = row.IngredientType;
                units.UseDefault = row.UseDefault;
                units.UnitType = row.UnitType;
                units.UnitFactor = row.UnitFactor;
                units.Prefix1 = row.Prefix1;
                units.Fraction1 = row.Fraction1;
                units.Suffix1 = row.Suffix1;
                units.ShowIfZero1 = row.Show1IfZero;
                units.Prefix2 = row.Prefix2;
                units.Fraction2 = row.Fraction2;
                units.Suffix2 = row.Suffix2;
                units.ShowIfZero2 = row.Show2IfZero;
                units.Prefix3 = row.Prefix3;
                units.Fraction3 = row.Fraction3;
                units.Suffix3 = row.Suffix3;
                units.ShowIfZero3 = row.Show3IfZero;
                units.DecimalsOfLastUnit = row.DecimalsOfLastUnit;
                units.RoundOff = row.RoundOff;
                units.RoundingType = row.RoundingType;

                formulationParameters.Units.Add(units);
            }

            return formulationParameters;
        }

        /// <summary>
        /// V2 bypasses the dataset completely, so the two dataset upgrades in the V1 path never run
        /// for V2 blobs; the decompressed stream goes directly to the serializer with the
        /// BlobDeblob context.
        /// </summary>
        public FormulationParameters CreateFormulationParametersFromBlobV2(string blob)
        {
            var stream = streamCompressor.DeCompressIntoStream(blob);
            return serializationService.Deserialize<FormulationParameters>(stream, SerializationContext.BlobDeblob);
        }
    }
}
