/*
 * Adds domain-level accessors to the generated FormulationParameterRow, on top of its raw typed
 * columns. Most getters turn a DBNull column into a fixed fallback and cast stored int codes back
 * to enums, so callers never see StrongTypingException for unset values. The thickness definition
 * is stored as nine separate columns. GetThicknessDefinition reassembles them, and every write
 * goes through the private SetThicknessDefinition, which the public setter and
 * ClearThicknessDefinition both feed. Amount, dosage, weight-mode and min/max checks are delegated
 * to static FormulationParameters helpers, which receive this row or values read from it.
 */
using System;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Constants;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob
{
    public partial class FormulationParametersDS
    {
		public partial class FormulationParameterRow : IFormulationParameters, IHasThicknessDefinition, IHasGetThicknessDefinition, IReadOnlyFormulationParameters
        {
            /// <summary>
            /// Returns true only when the column holds a non-null true, so an unset column reads as
            /// false. It gives the same result as GetUseThicknessDefinition further down.
            /// </summary>
            public bool GetUseThicknessDefinitionOrDefault()
            {
                return !IsUseThicknessDefinitionNull() && UseThicknessDefinition;
            }

            /// <summary>
            /// Rebuilds the value object one column at a time, replacing each DBNull with a fixed
            /// value: Guid.Empty for both oids, empty strings, microns, PrintProcessEnum.Unknown,
            /// Relative mode and a relative thickness of 1.0. The
            /// ThicknessDefinitionAbsoluteThickness column is not read here.
            /// </summary>
            public ThicknessDefinition GetThicknessDefinition()
            {
                return ThicknessDefinition.CreateFrom(
                    IsThicknessDefinitionOidNull() ? Guid.Empty : ThicknessDefinitionOid, 
                    IsThicknessDefinitionIdNull() ? string.Empty : ThicknessDefinitionId,
                    IsThicknessDefinitionNameNull() ? string.Empty : ThicknessDefinitionName,
                    IsThicknessDefinitionInfoNull() ? string.Empty : ThicknessDefinitionInfo,
                    IsThicknessDefinitionUnitEnumNull() ? THICKNESS_UNIT.microns : (THICKNESS_UNIT) ThicknessDefinitionUnitEnum,
                    IsThicknessDefinitionPrintProcessEnumNull() ? PrintProcessEnum.Unknown : (PrintProcessEnum) ThicknessDefinitionPrintProcessEnum,
                    IsThicknessDefinitionModeEnumNull() ? Selratia.Domain.Constants.ThicknessDefinitionModeEnum.Relative : (Selratia.Domain.Constants.ThicknessDefinitionModeEnum) ThicknessDefinitionModeEnum, 
                    IsThicknessDefinitionColorantSetOidNull() ? Guid.Empty : ThicknessDefinitionColorantSetOid,
                    IsThicknessDefinitionRelativeThicknessNull() ? 1.0 : ThicknessDefinitionRelativeThickness
                    );
            }


            /// <summary>
            /// A null argument sends every field to its fallback. Unit and print process then come
            /// from ThicknessUnit.Default() and PrintProcess.Default(), while
            /// ClearThicknessDefinition passes the literal microns and Unknown values instead.
            /// </summary>
            public void SetThicknessDefinition(ThicknessDefinition thicknessDefinition)
            {
                var thicknessDefinitionOidToSet = thicknessDefinition?.Oid ?? Guid.Empty;
                var thicknessDefinitionIdToSet = thicknessDefinition?.Id ?? string.Empty;
                var thicknessDefinitionNameToSet = thicknessDefinition?.Name ?? string.Empty;
                var thicknessDefinitionInfoToSet = thicknessDefinition?.Info ?? string.Empty;
                var newThicknessDefinitionUnitEnum = thicknessDefinition?.UnitEnum ?? Selratia.Specify.Domain.Models.SampleAggregate.ThicknessUnit.Default().UnitEnum;
                var thicknessDefinitionPrintProcessEnumToSet = thicknessDefinition?.PrintProcessEnum ?? Selratia.Domain.Constants.PrintProcess.Default().Enum;
                var newThicknessDefinitionModeEnum = thicknessDefinition?.ModeEnum ?? Selratia.Domain.Constants.ThicknessDefinitionModeEnum.Relative;
                var newThicknessDefinitionColorantSetOid = thicknessDefinition?.ColorantSetOid ?? Guid.Empty;
                var newThicknessDefinitionRelativeThickness = thicknessDefinition?.RelativeThickness ?? 1.0;
                
                
                this.SetThicknessDefinition(
                    thicknessDefinitionOidToSet, 
                    thicknessDefinitionIdToSet, 
                    thicknessDefinitionNameToSet, 
                    thicknessDefinitionInfoToSet, 
                    newThicknessDefinitionUnitEnum,
                    thicknessDefinitionPrintProcessEnumToSet,
                    newThicknessDefinitionModeEnum,
                    newThicknessDefinitionColorantSetOid, 
                    newThicknessDefinitionRelativeThickness);
            }

            /// <summary>
            /// Writes all nine columns plus the absolute thickness, so none of them is DBNull
            /// afterwards, and GetThicknessDefinition then returns exactly the stored values.
            /// </summary>
            private void SetThicknessDefinition(
                Guid newThicknessDefinitionOid, 
                string newThicknessDefinitionId, 
                string newThicknessDefinitionName, 
                string newThicknessDefinitionInfo, 
                THICKNESS_UNIT newThicknessDefinitionUnitEnum, 
                PrintProcessEnum newThicknessDefinitionPrintProcessEnum,
                Selratia.Domain.Constants.ThicknessDefinitionModeEnum newThicknessDefinitionModeEnum,
                Guid newThicknessDefinitionColorantSetOid, 
                double newThicknessDefinitionRelativeThickness)
            {
                ThicknessDefinitionOid = newThicknessDefinitionOid;
                ThicknessDefinitionId = newThicknessDefinitionId;
                ThicknessDefinitionName = newThicknessDefinitionName;
                ThicknessDefinitionInfo = newThicknessDefinitionInfo;
                // The absolute thickness is reset to 0 on every write, whatever definition is
                // being stored.
                ThicknessDefinitionAbsoluteThickness = 0;
                // Enums are stored as their int codes, because the columns are typed int.
                // GetThicknessDefinition casts them back.
                ThicknessDefinitionUnitEnum = (int) newThicknessDefinitionUnitEnum;
                ThicknessDefinitionPrintProcessEnum = (int) newThicknessDefinitionPrintProcessEnum;
                ThicknessDefinitionModeEnum = (int) newThicknessDefinitionModeEnum;
                ThicknessDefinitionColorantSetOid = newThicknessDefinitionColorantSetOid;
                ThicknessDefinitionRelativeThickness = newThicknessDefinitionRelativeThickness;
            }

            /// <summary>
            /// Writes the same fallback values GetThicknessDefinition uses for null columns, so a
            /// cleared row and a row that was never set read back alike.
            /// </summary>
            public void ClearThicknessDefinition()
            {
                this.SetThicknessDefinition(Guid.Empty, "", "", "", THICKNESS_UNIT.microns, PrintProcessEnum.Unknown, Selratia.Domain.Constants.ThicknessDefinitionModeEnum.Relative, Guid.Empty, 1.0);
            }


            /// <summary>
            /// The MinMaxFixModeEnum column disallows DBNull and defaults to 0, so this getter can
            /// cast without a null check. The setter keeps only value.Enum.
            /// </summary>
            public Domain.Constants.MinMaxFixMode MinMaxFixMode
            {
                get { return Domain.Constants.MinMaxFixMode.FromEnum((Domain.Constants.MinMaxFixMode.MinMaxFixModeEnum)MinMaxFixModeEnum); }
                set {  MinMaxFixModeEnum = (int) value.Enum; }
            }

			/// <summary>
			/// Null FormulationType falls back to Solid, the same rule as GetFormulationType.
			/// </summary>
			public FORMULATION_TYPE GetFormulationTypeOrDefault()
			{
				if (!IsFormulationTypeNull())
				{
					return (FORMULATION_TYPE) FormulationType;
				}

				return FORMULATION_TYPE.Solid;
			}

            /// <summary>
            /// IsPHR and IsBinderAndWhiteCombined are non-null columns and are read directly. The
            /// weight-mode code is passed as a nullable enum, so the helper sees null, not a cast
            /// of DBNull, when the column is unset.
            /// </summary>
            public WeightMode GetWeightMode()
            {
                var pHR = IsPHR;
                var binderAndWhiteCombined = IsBinderAndWhiteCombined;

                var weightModeEnum = IsWeightModeEnumNull()
                        ? null
                        : (WeightMode.WeightModeEnum?) WeightModeEnum;

                return FormulationParameters.GetWeightMode(pHR, binderAndWhiteCombined, weightModeEnum);
            }

            public void SetViscosity(double newViscosity)
            {
                Viscosity = newViscosity;
            }

            public void SetViscosityUnit(VISCOSITY_UNIT newViscosityUnit)
            {
                ViscosityUnit = (int)newViscosityUnit;
            }

            /// <summary>
            /// Passes this row to the shared helper, which receives the four sums unchanged.
            /// </summary>
            public void SetAmountBasedOnSolidRecipe(double sumOfBinderAndWhite, double sumOfBinders, double sum, double sumOfInks)
            {
	            FormulationParameters.SetAmountBasedOnSolidRecipe(this, sumOfBinderAndWhite, sumOfBinders, sum, sumOfInks);
            }


			public void SetVolume(double newVolume)
			{
				Volume = newVolume;
			}

			public void SetWeight(double newWeight)
			{
				Weight = newWeight;
			}

			public void SetMasterBatchProduction(double newMasterBatchProduction)
			{
				MasterBatch_Production = newMasterBatchProduction;
			}


        #region IFormulationParameters

            /// <summary>
            /// Any null, zero or negative dosage becomes 100. For example, 0 or -3 returns 100.0,
            /// while 2.0 returns 2.0.
            /// </summary>
            public double GetMasterBatchDosageOrDefault()
            {
	            if (!IsMasterBatch_DosageNull() && (MasterBatch_Dosage > 0.0))
	            {
		            return MasterBatch_Dosage;
	            }

	            return 100.0;
            }

            /// <summary>
            /// A null limit is first replaced by 100, then the value passes through
            /// FormulationParameters.GetAmountOrDefaultIfZero, the same two steps used for volume,
            /// weight and masterbatch production.
            /// </summary>
            public double GetPigmentLoadLimitOrDefault()
            {
				var pigmentLoadLimit = IsPigmentLoadLimitNull() ? 100d : PigmentLoadLimit;
				return FormulationParameters.GetAmountOrDefaultIfZero(pigmentLoadLimit);
            }

	        public double GetDosageOrDefault()
	        {
		        return FormulationParameters.GetDosageOrDefault(this);
	        }

            /// <summary>
            /// ShotVolume, ShotFraction, ShotRounding, UseTintStrength and ShowPercentage are
            /// non-null columns with defaults, so these getters read them without a null check.
            /// </summary>
            public double GetShotVolume()
			{
				return ShotVolume;
			}

			public double GetShotFraction()
			{
				return ShotFraction;
			}

			/// <summary>
			/// Returns a nullable value, so an unset amount stays distinct from a stored 0.
			/// </summary>
			public double? GetExistingBatchAmount()
			{
				return IsExistingBatchAmountNull() ? default(double?) : ExistingBatchAmount;
			}

			public string GetMasterBatchCarrier()
			{
				return IsMasterBatch_CarrierNull() ? default(string) : MasterBatch_Carrier;
			}

            public string GetInkTechnicalBinderName()
            {
                return IsInk_TechnicalBinderNameNull() ? default(string) : Ink_TechnicalBinderName;
            }

			public double GetShotRounding()
			{
				return ShotRounding;
			}

			public bool GetUseTintStrength()
			{
				return UseTintStrength;
			}

			public double? GetSubstrateFactor()
			{
				return IsSubstrateFactorNull() ? default(double?) : SubstrateFactor;
			}

			/// <summary>
			/// Null reads as 10.0 here, but GetBatchAdditionLimitOrDefault returns 0.0 for the same
			/// null column. The two methods give different results until UpgradeBatchAdditionLimits
			/// fills the column.
			/// </summary>
			public double GetBatchAdditionLimit()
			{
				return IsBatchAdditionLimitNull() ? 10.0 : BatchAdditionLimit;
			}

			public bool GetShowPercentage()
			{
				return ShowPercentage;
			}

			public int GetMaxAddPigmentsInCorrection()
			{
				return IsMaxAddPigmentsInCorrectionNull() ? 0 : MaxAddPigmentsInCorrection;
			}

			/// <summary>
			/// Null reads as 1.0 here, but GetBatchAdditionDeltaEOrDefault returns 0.0 for the same
			/// case.
			/// </summary>
			public double GetBatchAdditionDeltaE()
			{
				return IsBatchAdditionDeltaENull() ? 1.0 : BatchAdditionDeltaE;
			}

			/// <summary>
			/// Null reads as true, matching the column's default value of true.
			/// </summary>
			public bool GetBatchCorrAllowLeftovers()
			{
                return IsBatchCorrAllowLeftoversNull() || BatchCorrAllowLeftovers;
			}

			public bool GetFixFormulationConcentration()
			{
				return !IsFixFormulationConcentrationNull() && FixFormulationConcentration;
			}

			public bool GetUseThicknessDefinition()
			{
				return !IsUseThicknessDefinitionNull() && UseThicknessDefinition;
			}

			/// <summary>
			/// Reads through the MinMaxFixMode property, so it relies on the same non-null column.
			/// </summary>
			public Constants.MinMaxFixMode.MinMaxFixModeEnum GetMinMaxFixModeEnum()
			{
				return MinMaxFixMode.Enum; 
			}

			public BATCH_ADDITION_TYPE GetBatchAdditionType()
			{
				// Null reads as NO_LIMIT.
				return IsBatchAdditionTypeNull() ? BATCH_ADDITION_TYPE.NO_LIMIT : (BATCH_ADDITION_TYPE)BatchAdditionType;
			}

			public double GetBatchAdditionLimitOrDefault()
			{
				return IsBatchAdditionLimitNull() ? 0.0 : BatchAdditionLimit;
			}

			public double GetBatchAdditionDeltaEOrDefault()
			{
				return IsBatchAdditionDeltaENull() ? 0.0 : BatchAdditionDeltaE;
			}

			public double GetVolumeOrDefault()
			{
				var volume = IsVolumeNull() ? 100d : Volume;
				return FormulationParameters.GetAmountOrDefaultIfZero(volume);
			}

			public double GetMasterBatchProductionOrDefault()
			{
				var masterBatchProduction = IsMasterBatch_ProductionNull() ? 100d : MasterBatch_Production;
				return FormulationParameters.GetAmountOrDefaultIfZero(masterBatchProduction);
			}

			public double GetWeightOrDefault()
			{
				var weight = IsWeightNull() ? 100d : Weight;
				return FormulationParameters.GetAmountOrDefaultIfZero(weight);
            }

            /// <summary>
            /// An unset viscosity comes back as NaN, not 0. NaN is never equal to or greater than
            /// anything, so callers must test it with double.IsNaN.
            /// </summary>
            public double GetViscosityOrDefault()
            {
                return IsViscosityNull() ? double.NaN : Viscosity;
            }

            public VISCOSITY_UNIT GetViscosityUnitOrDefault()
            {
                // A null column yields default(VISCOSITY_UNIT), the enum member whose code is 0.
                return IsViscosityUnitNull() ? default(VISCOSITY_UNIT) : (VISCOSITY_UNIT)ViscosityUnit;
            }

            public BatchCorrectionMode GetBatchCorrectionModeOrDefault()
            {
                // An unset mode counts as NoBatchCorrection, and both checks below inherit that
                // rule.
                return IsBatchCalculationModeNull() ? BatchCorrectionMode.NoBatchCorrection : (BatchCorrectionMode)BatchCalculationMode;
            }


            public bool IsABatchCorrection()
            {
                var batchCorrectionMode = GetBatchCorrectionModeOrDefault();
                return batchCorrectionMode.IsABatchCorrection();
            }

            public bool IsNotABatchCorrection()
            {
                var batchCorrectionMode = GetBatchCorrectionModeOrDefault();
                return batchCorrectionMode.IsNotABatchCorrection();
            }

            /// <summary>
            /// Uses GetFormulationType and GetCanSize, so a null type becomes Solid and a null can
            /// size becomes 100 before the helper decides.
            /// </summary>
            public bool IsMinMaxFixModePossible(bool volumetric)
            {
                var formulationType = GetFormulationType();
                var canSize = GetCanSize();
                return FormulationParameters.IsMinMaxFixModePossible(MinMaxFixMode, canSize, formulationType, volumetric);
            }

            public bool GetKeepPigmentLoadDuringCorrection()
            {
                return !IsKeepPigmentLoadDuringCorrectionNull() && KeepPigmentLoadDuringCorrection;
            }

            public double GetCanSize()
            {
                // Null reads as 100, the same value as the column default.
                return IsCanSizeNull() ? 100 : CanSize;
            }

            public string GetExternalOriginalData()
            {
                return IsExternalOriginalDataNull() ? null : ExternalOriginalData;
            }

            public FORMULATION_TYPE GetFormulationType()
            {
	            if (!IsFormulationTypeNull())
	            {
		            return (FORMULATION_TYPE) FormulationType;
	            }

	            return FORMULATION_TYPE.Solid;
            }
            
            public bool GetIsViscosityOnOrDefault()
            {
                return !IsIsViscosityOnNull() && IsViscosityOn;
            }

            public INK_DISPLAY_TYPE GetInkDisplayTypeOrDefault()
            {
                // Null reads as HeavyInk.
                return IsInkDisplayTypeNull() ? INK_DISPLAY_TYPE.HeavyInk : (INK_DISPLAY_TYPE) InkDisplayType;
            }
			public double GetAmount()
			{
				return FormulationParameters.GetAmount(this);
			}

            #endregion

        }
    }
}
