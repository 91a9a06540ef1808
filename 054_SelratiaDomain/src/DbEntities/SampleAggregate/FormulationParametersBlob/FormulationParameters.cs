/*
 * Holds the formulation settings of a sample as one model object: amounts per formulation type,
 * masterbatch dosage, shot settings, batch-correction options, viscosity, a flattened copy of a
 * thickness definition and a collection of unit display rows. Most getters wrap a nullable
 * property and supply a fallback, so callers get a usable value when the stored one is null or
 * zero. The weight mode is stored twice, as WeightModeEnum and as the older IsPhr and
 * IsBinderAndWhiteCombined flags; GetWeightMode reads the enum first and falls back to the flags,
 * while SetWeightMode writes all three. Static helpers taking IFormulationParameters hold the
 * amount logic: GetAmount reads the weight, volume or masterbatch production that fits the
 * formulation type, and SetAmountBasedOnSolidRecipe writes a recipe sum back into that field. The
 * thickness definition lives as separate fields, rebuilt by GetThicknessDefinition and replaced by
 * SetThicknessDefinition or ClearThicknessDefinition.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;

namespace Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob
{
    /// <inheritdoc cref="IFormulationParameters" />
    public class FormulationParameters
        : ModelBase
        , IFormulationParameters
        , IHasThicknessDefinition
        , IHasGetThicknessDefinition
        , IReadOnlyFormulationParameters
    {
        /// <summary>
        /// Backing fields for the properties below. Where a field has an initializer, it matches
        /// the DefaultValue attribute of its property (for example canSize 100 and
        /// DefaultValue(100.0)), so a new instance starts with the declared defaults. The thickness
        /// fields get empty ids and names, an empty Guid and relative thickness 1.0, the same
        /// values ClearThicknessDefinition writes for those members.
        /// </summary>
        private bool isPhr;
        private bool isBinderAndWhiteCombined;
        private string inkTechnicalBinderName;
        private double thicknessDefinitionAbsoluteThickness;
        private THICKNESS_UNIT thicknessDefinitionUnitEnum;
        private PrintProcessEnum thicknessDefinitionPrintProcessEnum;
        private ThicknessDefinitionModeEnum thicknessDefinitionModeEnum;
        private bool useThicknessDefinition;
        private MinMaxFixMode.MinMaxFixModeEnum minMaxFixModeEnum;
        private string externalOriginalData;
        /// <summary>
        /// Null, like WeightModeEnum.Undefined, makes GetWeightMode fall back to the isPhr and
        /// isBinderAndWhiteCombined flags.
        /// </summary>
        private WeightMode.WeightModeEnum? weightModeEnum;
        private bool? keepPigmentLoadDuringCorrection;
        /// <summary>
        /// Left null until Units is first read; the property creates the collection then.
        /// </summary>
        private ManualTrackingCollection<Units> units;
        private double shotRounding = 1.0;
        private double shotVolume = 29.57;
        private double shotFraction = 384;
        private double batchAdditionLimit = 10.0;
        private double batchAdditionDeltaE = 1.0;
        private bool batchCorrAllowLeftovers = true;
        private Guid thicknessDefinitionOid = Guid.Empty;
        private string thicknessDefinitionId = string.Empty;
        private string thicknessDefinitionName = string.Empty;
        private string thicknessDefinitionInfo = string.Empty;
        private double thicknessDefinitionRelativeThickness = 1.0;
        private Guid thicknessDefinitionColorantSetOid = Guid.Empty;
        private double canSize = 100;

        /// <summary>
        /// Null is read by GetFormulationTypeOrDefault as FORMULATION_TYPE.Solid, but by the
        /// instance IsMinMaxFixModePossible as default(FORMULATION_TYPE).
        /// </summary>
        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "FoTy")]
        public FORMULATION_TYPE? FormulationType { get; set; }

        /// <summary>
        /// A null or near-zero weight is read as 100 by GetWeightOrDefault.
        /// </summary>
        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "We")]
        public double? Weight { get; set; }

        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "Vo")]
        public double? Volume { get; set; }

        /// <summary>
        /// A null, zero or negative dosage is read as 100 by GetMasterBatchDosageOrDefault.
        /// </summary>
        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "MaBaDo")]
        public double? MasterBatchDosage { get; set; }

        /// <summary>
        /// When this is null, GetMasterBatchProductionOrDefault returns 100 rather than the 2.0
        /// given in the attribute.
        /// </summary>
        [DefaultValue(2.0)]
        [ModelProperty(PropertyAlias = "MaBaPr")]
        public double? MasterBatchProduction { get; set; }

        /// <summary>
        /// pigment load limit in masterbatch formulation type
        /// </summary>
        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "PiLoLi")]
        public double? PigmentLoadLimit { get; set; }

        [DefaultValue("")]
        [ModelProperty(PropertyAlias = "MaBaCa")]
        public string MasterBatchCarrier { get; set; }

        /// <summary>
        /// Legacy half of the weight mode. GetWeightMode reads this flag only when WeightModeEnum
        /// is null or Undefined, so setting it alone has no effect on an object whose
        /// WeightModeEnum is already set.
        /// </summary>
        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "IsPh")]
        [Obsolete("Please use GetWeightMode and SetWeightMode")]
        public bool IsPhr
        {
            get => isPhr;
            set => isPhr = value;
        }

        /// <summary>
        /// Second legacy weight-mode flag; true only combines with IsPhr true. With IsPhr false and
        /// this true, GetWeightMode(bool, bool, ...) throws when no enum value is stored.
        /// </summary>
        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "IsBiAnWh")]
        [Obsolete("Please use GetWeightMode and SetWeightMode")]
        public bool IsBinderAndWhiteCombined
        {
            get => isBinderAndWhiteCombined;
            set => isBinderAndWhiteCombined = value;
        }

        /// <summary>
        /// Returned unchanged by GetExistingBatchAmount, with no fallback for null.
        /// </summary>
        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "ExBaAm")]
        public double? ExistingBatchAmount { get; set; }

        /// <summary>
        /// Null is read as default(BatchCorrectionMode) by GetBatchCorrectionModeOrDefault, which
        /// the batch-correction checks use.
        /// </summary>
        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "BaCaMo")]
        public BatchCorrectionMode? BatchCalculationMode { get; set; }

        /// <summary>
        /// Null is read as double.NaN by GetViscosityOrDefault, so callers must test with
        /// double.IsNaN; NaN compares false with any number.
        /// </summary>
        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "Vi")]
        public double? Viscosity { get; set; }

        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "ViUn")]
        public VISCOSITY_UNIT? ViscosityUnit { get; set; }

        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "IsViOn")]
        public bool? IsViscosityOn { get; set; }

        /// <summary>
        /// Null is read as INK_DISPLAY_TYPE.HeavyInk by GetInkDisplayTypeOrDefault.
        /// </summary>
        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "InDiTy")]
        public INK_DISPLAY_TYPE? InkDisplayType { get; set; }

        [DefaultValue("")]
        [ModelProperty(PropertyAlias = "InTeBiNa")]
        public string InkTechnicalBinderName
        {
            get => inkTechnicalBinderName;
            set => inkTechnicalBinderName = value;
        }

        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "InTeBiCo")]
        public double? InkTechnicalBinderConc { get; set; }

        [DefaultValue(1.0)]
        [ModelProperty(PropertyAlias = "ShRo")]
        public double ShotRounding
        {
            get => shotRounding;
            set => shotRounding = value;
        }

        /// <summary>
        /// Used together with ShotFraction for Shots formulations: one shot's volume is ShotVolume
        /// / 1000 / ShotFraction in GetAmount and SetAmountBasedOnSolidRecipe.
        /// </summary>
        [DefaultValue(29.57)]
        [ModelProperty(PropertyAlias = "ShVo")]
        public double ShotVolume
        {
            get => shotVolume;
            set => shotVolume = value;
        }

        /// <summary>
        /// Divisor in the shot volume; with the defaults one shot is 29.57 / 1000 / 384, about
        /// 0.0000770.
        /// </summary>
        [DefaultValue(384.0)]
        [ModelProperty(PropertyAlias = "ShFr")]
        public double ShotFraction
        {
            get => shotFraction;
            set => shotFraction = value;
        }

        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "UsTiSt")]
        public bool UseTintStrength { get; set; }

        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "SuFa")]
        public double? SubstrateFactor { get; set; }

        /// <summary>
        /// Compared with a rounding tolerance by IsBatchCalculationModeDifferent, together with
        /// BatchAdditionDeltaE.
        /// </summary>
        [DefaultValue(10.0)]
        [ModelProperty(PropertyAlias = "BaAdLi")]
        public double BatchAdditionLimit
        {
            get => batchAdditionLimit;
            set => batchAdditionLimit = value;
        }

        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "ShPe")]
        public bool ShowPercentage { get; set; }

        /// <summary>
        /// number of pigments allowed to be added during correction
        /// </summary>
        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "MaAdPiIn")]
        public int MaxAddPigmentsInCorrection { get; set; }

        /// <summary>
        /// legacy
        /// </summary>
        [Transient(PropertyAlias = "AlAdPi")]
        public bool AllowAdditionalPigmentInCorrection
        {
            // Any nonzero count reads as true. Setting true stores 1, so a count of 3 becomes 1
            // after AllowAdditionalPigmentInCorrection = true, and setting false stores 0.
            get => MaxAddPigmentsInCorrection != 0;
            set => MaxAddPigmentsInCorrection = value ? 1 : 0;
        }

        [DefaultValue(1.0)]
        [ModelProperty(PropertyAlias = "BaAdDeE")]
        public double BatchAdditionDeltaE
        {
            get => batchAdditionDeltaE;
            set => batchAdditionDeltaE = value;
        }

        /// <summary>
        /// IsBatchCalculationModeDifferent compares weight, volume and weight mode only when this
        /// is TO_FORMULATION and the row is a batch correction.
        /// </summary>
        [DefaultValue(0)]
        [ModelProperty(PropertyAlias = "BaAdTy")]
        public BATCH_ADDITION_TYPE BatchAdditionType { get; set; }

        [DefaultValue(true)]
        [ModelProperty(PropertyAlias = "BaCoAlLe")]
        public bool BatchCorrAllowLeftovers
        {
            get => batchCorrAllowLeftovers;
            set => batchCorrAllowLeftovers = value;
        }

        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "FiFoCo")]
        public bool FixFormulationConcentration { get; set; }

        /// <summary>
        /// The Oid of a thickness definition
        /// </summary>
        [ModelProperty(PropertyAlias = "ThDeOi")]
        public Guid ThicknessDefinitionOid
        {
            // Unlike the simpler properties above, the thickness members write through SetValue
            // from ModelBase instead of assigning the field directly.
            get => thicknessDefinitionOid;
            set => SetValue(ref thicknessDefinitionOid, value);
        }

        [ModelProperty(PropertyAlias = "ThDeId")]
        public string ThicknessDefinitionId
        {
            get => thicknessDefinitionId;
            set => SetValue(ref thicknessDefinitionId, value);
        }

        [ModelProperty(PropertyAlias = "ThDeNa")]
        public string ThicknessDefinitionName
        {
            get => thicknessDefinitionName;
            set => SetValue(ref thicknessDefinitionName, value);
        }

        [ModelProperty(PropertyAlias = "ThDeIn")]
        public string ThicknessDefinitionInfo
        {
            get => thicknessDefinitionInfo;
            set => SetValue(ref thicknessDefinitionInfo, value);
        }

        /// <summary>
        /// Not read by GetThicknessDefinition nor written by SetThicknessDefinition or
        /// ClearThicknessDefinition, so it keeps whatever value was stored.
        /// </summary>
        [ModelProperty(PropertyAlias = "ThDeAbTh")]
        [Obsolete("Please use 'ThicknessDefinitionRelativeThickness' instead.")]
        public double ThicknessDefinitionAbsoluteThickness
        {
            get => thicknessDefinitionAbsoluteThickness;
            set => SetValue(ref thicknessDefinitionAbsoluteThickness, value);
        }

        /// <summary>
        /// Here BASIC_THICKNESS is interpreted as the but relative thickness this formulation was made with.
        /// If (ThicknessDefinition.Mode == ThicknessDefinitionModeEnum.Relative) this will equal ThicknessDefinition.RelativeThickness.
        /// </summary>
        [ModelProperty(PropertyAlias = "ThDeThFa")]
        public double ThicknessDefinitionRelativeThickness
        {
            // Starts at 1.0 and is reset to 1.0 by ClearThicknessDefinition and by
            // SetThicknessDefinition(null).
            get => thicknessDefinitionRelativeThickness;
            set => SetValue(ref thicknessDefinitionRelativeThickness, value);
        }

        [ModelProperty(PropertyAlias = "ThDeUnEn")]
        public THICKNESS_UNIT ThicknessDefinitionUnitEnum
        {
            get => thicknessDefinitionUnitEnum;
            set => SetValue(ref thicknessDefinitionUnitEnum, value);
        }

        [ModelProperty(PropertyAlias = "ThDePrEn")]
        public PrintProcessEnum ThicknessDefinitionPrintProcessEnum
        {
            get => thicknessDefinitionPrintProcessEnum;
            set => SetValue(ref thicknessDefinitionPrintProcessEnum, value);
        }

        /// <summary>
        /// Stands for the <see cref="ThicknessDefinition.Mode"/>
        /// 'Absolute', and 'Relative'.
        /// </summary>
        [ModelProperty(PropertyAlias = "ThDeMoEn")]
        public ThicknessDefinitionModeEnum ThicknessDefinitionModeEnum
        {
            get => thicknessDefinitionModeEnum;
            set => SetValue(ref thicknessDefinitionModeEnum, value);
        }

        /// <summary>
        /// Colorantset is needed for the thickness and recalculation
        /// </summary>
        [ModelProperty(PropertyAlias = "ThDeCoSe")]
        public Guid ThicknessDefinitionColorantSetOid
        {
            // Reset to Guid.Empty when the thickness definition is cleared or set to null.
            get => thicknessDefinitionColorantSetOid;
            set => SetValue(ref thicknessDefinitionColorantSetOid, value);
        }

        [ModelProperty(PropertyAlias = "UsThDe")]
        public bool UseThicknessDefinition
        {
            // Kept apart from the other thickness fields: SetThicknessDefinition and
            // ClearThicknessDefinition do not change it.
            get => useThicknessDefinition;
            set => SetValue(ref useThicknessDefinition, value);
        }
        
        [ModelProperty(PropertyAlias = "MiMaFiEn")]
        public MinMaxFixMode.MinMaxFixModeEnum MinMaxFixModeEnum
        {
            // Stored form of MinMaxFixMode; the transient MinMaxFixMode property converts to and
            // from this enum.
            get => minMaxFixModeEnum;
            set => SetValue(ref minMaxFixModeEnum, value);
        }

        [Transient(PropertyAlias = "MiMaFi")]
        public MinMaxFixMode MinMaxFixMode
        {
            // Builds the mode object from the stored enum each time it is read. Assigning null
            // stores Relative, which IsMinMaxFixModePossible always accepts.
            get => MinMaxFixMode.FromEnum(MinMaxFixModeEnum);
            set => MinMaxFixModeEnum = value?.Enum ?? MinMaxFixMode.MinMaxFixModeEnum.Relative;
        }
        
        /// <summary>
        /// pot size used for
        /// </summary>
        [ModelProperty(PropertyAlias = "CaSy")]
        [DefaultValue(100.0)]
        public double CanSize
        {
            // IsMinMaxFixModePossible rejects a negative can size for any mode other than
            // Relative; zero is accepted.
            get => canSize;
            set => SetValue(ref canSize, value);
        }

        /// <summary>
        /// external original data field
        /// </summary>
        [ModelProperty(PropertyAlias = "ExOrDa")]
        public string ExternalOriginalData
        {
            get => externalOriginalData;
            set => SetValue(ref externalOriginalData, value);
        }
        
        [DefaultValue(null)]
        [ModelProperty(PropertyAlias = "WeMo")]
        [Obsolete("Please use GetWeightMode and SetWeightMode")]
        public WeightMode.WeightModeEnum? WeightModeEnum
        {
            // Stored form of the weight mode. SetWeightMode writes the backing field directly, so
            // that path does not go through this setter's SetValue.
            get => weightModeEnum;
            set => SetValue(ref weightModeEnum, value);
        }

        [DefaultValue(false)]
        [ModelProperty(PropertyAlias = "KePiLo")]
        public bool? KeepPigmentLoadDuringCorrection
        {
            // Null reads as false through GetKeepPigmentLoadDuringCorrection.
            get => keepPigmentLoadDuringCorrection;
            set => keepPigmentLoadDuringCorrection = value;
        }

        /// <summary>
        /// This seems to be the unitrows table where each line repressents one unit.
        /// </summary>
        [ModelProperty(PropertyAlias = "Un")]
        public ManualTrackingCollection<Units> Units => units ?? (units = new ManualTrackingCollection<Units>());

        // Needed for backup to check if column "ManuallyChanged" must be included
        [Transient(PropertyAlias = "ManCh")]
        public bool ManuallyChanged { get; set; }

        /// <summary>
        /// White colorants map to White and binders to Binder; non-white colorants and every other
        /// ingredient type fall to AllOthers. The binder test never sees a colorant, so the two
        /// branches do not overlap.
        /// </summary>
        public static UnitIngredientType GetUnitIngredientType(IngredientType ingredientType, ColorGroup ingredientColor)
        {
            if (ingredientType == IngredientType.Colorant && ingredientColor == ColorGroup.White)
                return UnitIngredientType.White;
            if (ingredientType == IngredientType.Binder)
                return UnitIngredientType.Binder;
            return UnitIngredientType.AllOthers;
        }

        public static void CopyUnitRowSettings(Units sourceUnitValues, Units destinationUnitValues)
        {
            // Copies the display and rounding settings only; IngredientType and UseDefault are not
            // copied, so the destination row keeps its own ingredient slot and default flag.
            destinationUnitValues.UnitType = sourceUnitValues.UnitType;
            destinationUnitValues.Fraction1 = sourceUnitValues.Fraction1;
            destinationUnitValues.Fraction2 = sourceUnitValues.Fraction2;
            destinationUnitValues.Fraction3 = sourceUnitValues.Fraction3;
            destinationUnitValues.Prefix1 = sourceUnitValues.Prefix1;
            destinationUnitValues.Prefix2 = sourceUnitValues.Prefix2;
            destinationUnitValues.Prefix3 = sourceUnitValues.Prefix3;
            destinationUnitValues.ShowIfZero1 = sourceUnitValues.ShowIfZero1;
            destinationUnitValues.ShowIfZero2 = sourceUnitValues.ShowIfZero2;
            destinationUnitValues.ShowIfZero3 = sourceUnitValues.ShowIfZero3;
            destinationUnitValues.Suffix1 = sourceUnitValues.Suffix1;
            destinationUnitValues.Suffix2 = sourceUnitValues.Suffix2;
            destinationUnitValues.Suffix3 = sourceUnitValues.Suffix3;
            destinationUnitValues.UnitFactor = sourceUnitValues.UnitFactor;
            destinationUnitValues.DecimalsOfLastUnit = sourceUnitValues.DecimalsOfLastUnit;
            destinationUnitValues.RoundOff = sourceUnitValues.RoundOff;
            destinationUnitValues.RoundingType = sourceUnitValues.RoundingType;
        }

        public Units GetInitializedUnitValues(UnitIngredientType unitIngredientType)
        {
            // A unit row is matched by its IngredientType. When none exists, a default row is created
            // and added to the collection, so calling this changes Units.
            var unitValues = Units.FirstOrDefault(u => u.IngredientType == (int)unitIngredientType);
            // Shared empty string used both for the new row and for filling null prefixes and
            // suffixes of an existing one.
            var emptyString = string.Empty;
            if (unitValues == null)
            {
                // A new row starts with UseDefault true, UnitType 2, factor 1.0, all fractions 1,
                // empty prefixes and suffixes, ShowIfZero false, 5 decimals for the last unit,
                // round-off 0.1 and rounding type 0.
                unitValues = new Units
                {
                    IngredientType = (int)unitIngredientType,
                    UseDefault = true,
                    UnitType = 2,
                    UnitFactor = 1.0,
                    Prefix1 = emptyString,
                    Fraction1 = 1,
                    Suffix1 = emptyString,
                    ShowIfZero1 = false,
                    Prefix2 = emptyString,
                    Fraction2 = 1,
                    Suffix2 = emptyString,
                    ShowIfZero2 = false,
                    Prefix3 = emptyString,
                    Fraction3 = 1,
                    Suffix3 = emptyString,
                    ShowIfZero3 = false,
                    DecimalsOfLastUnit = 5,
                    RoundOff = 0.1,
                    RoundingType = 0
                };
                Units.Add(unitValues);
                return unitValues;
            }

            // An existing row is patched in place and not added again: each null fraction becomes
            // 1, each null prefix or suffix becomes empty and each null ShowIfZero becomes false.
            // Non-null values, UnitType, UnitFactor and rounding settings are left as stored. With
            // duplicate rows for one type, only the first found is patched.
            if (unitValues.Fraction1 == null)
                unitValues.Fraction1 = 1;
            if (unitValues.Fraction2 == null)
                unitValues.Fraction2 = 1;
            if (unitValues.Fraction3 == null)
                unitValues.Fraction3 = 1;
            if (unitValues.Prefix1 == null)
                unitValues.Prefix1 = emptyString;
            if (unitValues.Prefix2 == null)
                unitValues.Prefix2 = emptyString;
            if (unitValues.Prefix3 == null)
                unitValues.Prefix3 = emptyString;
            if (unitValues.Suffix1 == null)
                unitValues.Suffix1 = emptyString;
            if (unitValues.Suffix2 == null)
                unitValues.Suffix2 = emptyString;
            if (unitValues.Suffix3 == null)
                unitValues.Suffix3 = emptyString;
            if (unitValues.ShowIfZero1 == null)
                unitValues.ShowIfZero1 = false;
            if (unitValues.ShowIfZero2 == null)
                unitValues.ShowIfZero2 = false;
            if (unitValues.ShowIfZero3 == null)
                unitValues.ShowIfZero3 = false;
            return unitValues;
        }

        /// <summary>
        /// distinguishes when use thickness definition or default 1.0f
        /// </summary>
        public bool GetUseThicknessDefinitionOrDefault()
        {
            // Returns the stored flag as it is; there is no fallback value here.
            return UseThicknessDefinition;
        }

        public ThicknessDefinition GetThicknessDefinition()
        {
            // Rebuilds a ThicknessDefinition from the flat fields each call, so changes to the
            // returned object are not written back. The absolute thickness is not passed.
            return ThicknessDefinition.CreateFrom(
                ThicknessDefinitionOid,
                ThicknessDefinitionId,
                ThicknessDefinitionName,
                ThicknessDefinitionInfo,
                ThicknessDefinitionUnitEnum,
                ThicknessDefinitionPrintProcessEnum,
                ThicknessDefinitionModeEnum,
                ThicknessDefinitionColorantSetOid,
                ThicknessDefinitionRelativeThickness);
        }

        public void SetThicknessDefinition(ThicknessDefinition thicknessDefinition)
        {
            // A null argument resets to empty ids and names, Relative mode, an empty colorant set
            // and relative thickness 1.0. Unit and print process then come from
            // ThicknessUnit.Default() and PrintProcess.Default(), whereas ClearThicknessDefinition
            // writes default(THICKNESS_UNIT) and PrintProcessEnum.Unknown.
            var newThicknessDefinitionOid = thicknessDefinition?.Oid ?? Guid.Empty;
            var newThicknessDefinitionId = thicknessDefinition?.Id ?? "";
            var newThicknessDefinitionName = thicknessDefinition?.Name ?? "";
            var newThicknessDefinitionInfo = thicknessDefinition?.Info ?? "";
            var newThicknessDefinitionUnitEnum = thicknessDefinition?.UnitEnum ?? ThicknessUnit.Default().UnitEnum;
            var newThicknessDefinitionPrintProcessEnum = thicknessDefinition?.PrintProcessEnum ?? PrintProcess.Default().Enum;
            var newThicknessDefinitionModeEnum = thicknessDefinition?.ModeEnum ?? ThicknessDefinitionModeEnum.Relative;
            var newThicknessDefinitionColorantSetOid = thicknessDefinition?.ColorantSetOid ?? Guid.Empty;
            var newThicknessDefinitionRelativeThickness = thicknessDefinition?.RelativeThickness ?? 1.0;
            SetThicknessDefinition(
                newThicknessDefinitionOid,
                newThicknessDefinitionId,
                newThicknessDefinitionName,
                newThicknessDefinitionInfo,
                newThicknessDefinitionUnitEnum,
                newThicknessDefinitionPrintProcessEnum,
                newThicknessDefinitionModeEnum,
                newThicknessDefinitionColorantSetOid,
                newThicknessDefinitionRelativeThickness);
        }

        private void SetThicknessDefinition(
            Guid newThicknessDefinitionOid,
            string newThicknessDefinitionId,
            string newThicknessDefinitionName,
            string newThicknessDefinitionInfo,
            THICKNESS_UNIT newThicknessDefinitionUnitEnum,
            PrintProcessEnum newThicknessDefinitionPrintProcessEnum,
            ThicknessDefinitionModeEnum newThicknessDefinitionModeEnum,
            Guid newThicknessDefinitionColorantSetOid,
            double newThicknessDefinitionRelativeThickness)
        {
            // Each value goes through its property setter and so through SetValue, in the order
            // listed.
            ThicknessDefinitionOid = newThicknessDefinitionOid;
            ThicknessDefinitionId = newThicknessDefinitionId;
            ThicknessDefinitionName = newThicknessDefinitionName;
            ThicknessDefinitionInfo = newThicknessDefinitionInfo;
            ThicknessDefinitionUnitEnum = newThicknessDefinitionUnitEnum;
            ThicknessDefinitionPrintProcessEnum = newThicknessDefinitionPrintProcessEnum;
            ThicknessDefinitionModeEnum = newThicknessDefinitionModeEnum;
            ThicknessDefinitionColorantSetOid = newThicknessDefinitionColorantSetOid;
            ThicknessDefinitionRelativeThickness = newThicknessDefinitionRelativeThickness;
        }

        public void ClearThicknessDefinition()
        {
            // Writes the reset values directly without the Default() lookups that
            // SetThicknessDefinition(null) uses.
            SetThicknessDefinition(Guid.Empty, "", "", "", default(THICKNESS_UNIT), PrintProcessEnum.Unknown, ThicknessDefinitionModeEnum.Relative, Guid.Empty, 1.0);
        }

        /// <summary>
        /// Will automatically convert the modes if they are outdated.
        /// 
        /// Preferred way to access modes in code over the <see cref="IsPhr"/> and <see cref="IsBinderAndWhiteCombined"/> properties.
        /// Does not change anything unlike the getter methods!
        /// </summary>
        public WeightMode GetWeightMode()
        {
            // Reads the three backing fields and passes them to the static overload; nothing is
            // written.
            return GetWeightMode(isPhr, isBinderAndWhiteCombined, weightModeEnum);
        }

        /// <summary>
        /// Will automatically convert the modes if they are outdated.
        /// 
        /// Preferred way to change modes in code over the <see cref="IsPhr"/> and <see cref="IsBinderAndWhiteCombined"/> properties.
        /// Changes the <see cref="WeightModeEnum"/>, <see cref="IsPhr"/>, and <see cref="IsBinderAndWhiteCombined"/>.
        /// </summary>
        public void SetWeightMode(WeightMode newWeightMode)
        {
            // A null mode is rejected before any field changes, so the flags and enum stay
            // consistent.
            if (newWeightMode == null)
                throw new ArgumentNullException(nameof(newWeightMode));
            
            // The out arguments write isPhr and isBinderAndWhiteCombined straight into the backing
            // fields, then the enum is stored, so all three describe the same mode afterwards.
            WeightMode.GetPhrAndBinderAndWhiteCombinedFromWeightModeEnum(newWeightMode.Enum, out isPhr, out isBinderAndWhiteCombined);
            weightModeEnum = newWeightMode.Enum;
        }

        /// <summary>
        /// Simple way to convert from int constant to WeightMode enum, but checks against being null and creates default.
        /// Will automatically convert the modes if they are outdated.
        /// 
        /// Use this if you want to perform this operation only over the constants and without the plain getter functions which would change the object.
        ///
        /// If you need automatic conversion without overhead, use <see cref="GetWeightMode()"/> and <see cref="SetWeightMode(Colibri.Domain.Constants.WeightMode)"/>
        /// </summary>
        public static WeightMode GetWeightMode(bool isPhrTemp, bool isBinderAndWhiteCombinedTemp, WeightMode.WeightModeEnum? weightModeEnum)
        {
            // A stored enum value other than Undefined wins and the flags are ignored. Without
            // one, the flags decide: false/false gives WeightOfTotal, true/false WeightOfBinder,
            // true/true WeightOfBinderAndWhite, and false/true reaches the throw below.
            if (!weightModeEnum.HasValue ||
                weightModeEnum == WeightMode.WeightModeEnum.Undefined)
            {
                if (isPhrTemp == false &&
                    isBinderAndWhiteCombinedTemp == false)
                {
                    return WeightMode.WeightOfTotal;
                }
                if (isPhrTemp == true &&
                    isBinderAndWhiteCombinedTemp == false)
                {
                    return WeightMode.WeightOfBinder;
                }
                if (isPhrTemp == true &&
                    isBinderAndWhiteCombinedTemp == true)
                {
                    return WeightMode.WeightOfBinderAndWhite;
                }
                throw new ArgumentException($"Could not detect {nameof(WeightMode)} from given FormulationParameter.");
            }

            // Conversion of the stored enum is left to WeightMode.GetFromEnumOrDefault.
            return WeightMode.GetFromEnumOrDefault(weightModeEnum);
        }

        public INK_DISPLAY_TYPE GetInkDisplayTypeOrDefault()
        {
            // Null becomes HeavyInk.
            if (!InkDisplayType.HasValue)
                return INK_DISPLAY_TYPE.HeavyInk;
            return InkDisplayType.Value;
        }

        public bool IsMinMaxFixModePossible(bool volumetric)
        {
            // A null formulation type becomes default(FORMULATION_TYPE) here, not the Solid that
            // GetFormulationTypeOrDefault returns.
            var formulationTypeEnum = FormulationType.HasValue
                ? (FORMULATION_TYPE)FormulationType.Value
                : default(FORMULATION_TYPE);
            // CanSize is never null here, so only a negative value fails the can-size check of the
            // static overload.
            return IsMinMaxFixModePossible(MinMaxFixMode, CanSize, formulationTypeEnum, volumetric);
        }
        
        public FORMULATION_TYPE GetFormulationTypeOrDefault()
        {
            // Null becomes Solid; most amount and dosage helpers in this class go through this
            // method.
            if (!FormulationType.HasValue)
                return FORMULATION_TYPE.Solid;
            return FormulationType.Value;
        }

        public FormulationTypeSafe GetFormulationTypeSafeOrDefault()
        {
            // Wraps the enum in a FormulationTypeSafe, leaving conversion to FromEnumOrDefault.
            return FormulationTypeSafe.FromEnumOrDefault(GetFormulationTypeOrDefault());
        }

        public static bool IsMinMaxFixModePossible(MinMaxFixMode minMaxFixMode, double? canSize, FORMULATION_TYPE formulationType, bool volumetric)
        {
            // Relative mode is accepted for any input. Other modes need the formulation type in
            // their ApplicableFormulationTypes, a non-null can size of at least zero, and a type
            // that fits the unit: Volume with volumetric true or Weight with volumetric false. For
            // example Weight, can size 100 and volumetric true gives false.
            if (ReferenceEquals(minMaxFixMode, MinMaxFixMode.Relative))
                return true;
            if (!minMaxFixMode.ApplicableFormulationTypes.Contains(formulationType))
                return false;
            if (!canSize.HasValue || canSize.Value < 0)
                return false;
            if (formulationType == FORMULATION_TYPE.Volume && volumetric)
                return true;
            if (formulationType == FORMULATION_TYPE.Weight && !volumetric)
                return true;
            return false;
        }

        /// <summary>
        /// Will fulfill the invariant for the value types.
        /// </summary>
        public void SetVolume(double newVolume)
        {
            // Plain assignment to the nullable property; after it, Volume holds a value.
            Volume = newVolume;
        }

        /// <summary>
        /// Will fulfill the invariant for the value types.
        /// </summary>
        public void SetWeight(double newWeight)
        {
            Weight = newWeight;
        }

        /// <summary>
        /// Will fulfill the invariant for the value types.
        /// </summary>
        public void SetMasterBatchProduction(double newMasterBatchProduction)
        {
            MasterBatchProduction = newMasterBatchProduction;
        }

        public double GetDosageOrDefault()
        {
            // Only Masterbatch and Concentrate use the stored dosage; every other type gets 100.
            // For Masterbatch with dosage 0 the result is also 100, from
            // GetMasterBatchDosageOrDefault.
            double dosage = 100;
            if ((GetFormulationTypeOrDefault() == FORMULATION_TYPE.Masterbatch) ||
                (GetFormulationTypeOrDefault() == FORMULATION_TYPE.Concentrate))
            {
                dosage = GetMasterBatchDosageOrDefault();
            }

            return dosage;
        }

        public BATCH_ADDITION_TYPE GetBatchAdditionType()
        {
            // Returns the stored value; this property is not nullable, so there is no fallback.
            return BatchAdditionType;
        }

        public double GetBatchAdditionLimitOrDefault()
        {
            return BatchAdditionLimit;
        }

        public double GetBatchAdditionDeltaEOrDefault()
        {
            return BatchAdditionDeltaE;
        }

        public double GetVolumeOrDefault()
        {
            // Null and near-zero both become 100: null uses 100 directly, and 0 is replaced by
            // GetAmountOrDefaultIfZero. A stored 250 is returned as 250.
            return GetAmountOrDefaultIfZero(Volume ?? 100.0);
        }

        public double GetMasterBatchProductionOrDefault()
        {
            // Same fallback rule as GetVolumeOrDefault, applied to MasterBatchProduction.
            return GetAmountOrDefaultIfZero(MasterBatchProduction ?? 100.0);
        }

        public double GetWeightOrDefault()
        {
            return GetAmountOrDefaultIfZero(Weight ?? 100.0);
        }

        public double GetViscosityOrDefault()
        {
            // NaN marks a missing viscosity; there is no numeric fallback.
            return Viscosity ?? double.NaN;
        }

        public VISCOSITY_UNIT GetViscosityUnitOrDefault()
        {
            return ViscosityUnit ?? default(VISCOSITY_UNIT);
        }

        public BatchCorrectionMode GetBatchCorrectionModeOrDefault()
        {
            // Null becomes default(BatchCorrectionMode), which the two batch-correction checks
            // below then classify.
            return BatchCalculationMode ?? default(BatchCorrectionMode);
        }

        /// <summary>
        /// Is A Batch Correction
        /// </summary>
        public bool IsABatchCorrection()
        {
            // Classification of the mode is left to BatchCorrectionMode's own IsABatchCorrection.
            return GetBatchCorrectionModeOrDefault().IsABatchCorrection();
        }

        /// <summary>
        /// Is Not A Batch Correction
        /// </summary>
        public bool IsNotABatchCorrection()
        {
            return GetBatchCorrectionModeOrDefault().IsNotABatchCorrection();
        }

        /// <summary>
        /// Dosage is important property in masterbatch formulation type. Before implementing <see cref="FORMULATION_TYPE.Concentrate"/> the exit status was 
        /// masterbatch.ToLower = concentrate.ToLower. When this function returns different dosage value depending on formulation type other 
        /// formulation options used by masterbatch formulations must be also checked and changed. 
        /// In CS_NewMain one of the places - search for '.ToLower ='!
        /// </summary>
        public static double GetDosageOrDefault(IFormulationParameters formulationParameters)
        {
            // Same rule as the instance GetDosageOrDefault, but works on any
            // IFormulationParameters through its interface methods.
            double dosage = 100;
            if ((formulationParameters.GetFormulationTypeOrDefault() == FORMULATION_TYPE.Masterbatch) ||
                (formulationParameters.GetFormulationTypeOrDefault() == FORMULATION_TYPE.Concentrate))
            {
                dosage = formulationParameters.GetMasterBatchDosageOrDefault();
            }

            return dosage;
        }
        
        /// <summary>
        /// Dosage is important property in masterbatch formulation type. Before implementing <see cref="FORMULATION_TYPE.Concentrate"/> the exit status was 
        /// masterbatch.ToLower = concentrate.ToLower. When this function returns different dosage value depending on formulation type other 
        /// formulation options used by masterbatch formulations must be also checked and changed. 
        /// In CS_NewMain one of the places - search for '.ToLower ='!
        /// </summary>
        public double GetMasterBatchDosageOrDefault()
        {
            // Only a positive stored dosage is used; null, zero or negative gives 100.
            if (MasterBatchDosage != null && MasterBatchDosage > 0)
                return MasterBatchDosage.Value;
            return 100;
        }

        /// <summary>
        /// Pigmentload is important property in masterbatch formulation type. Before implementing <see cref="FORMULATION_TYPE.Concentrate"/> the exit status was 
        /// masterbatch.ToLower = concentrate.ToLower. When this function returns different dosage value depending on formulation type other 
        /// formulation options used by masterbatch formulations must be also checked and changed. 
        /// In CS_NewMain one of the places - search for '.ToLower ='!
        /// </summary>
        public double GetPigmentLoadLimitOrDefault()
        {
            // Null gives 100, and a limit below 0.0000001, including zero and negatives, also
            // gives 100.
            return GetAmountOrDefaultIfZero(PigmentLoadLimit ?? 100);
        }

        public void SetAmountBasedOnSolidRecipe(double sumOfBinderAndWhite, double sumOfBinders, double sum, double sumOfInks)
        {
            // Passes this object to the static overload, so the interface methods of this class do
            // the reads and writes.
            SetAmountBasedOnSolidRecipe(this, sumOfBinderAndWhite, sumOfBinders, sum, sumOfInks);
        }

        public static void SetAmountBasedOnSolidRecipe(IFormulationParameters formulationParameters, double sumOfBinderAndWhite, double sumOfBinders, double sum, double sumOfInks)
        {
            // The weight mode picks which recipe sum counts as the complete amount, then the
            // formulation type picks the field that receives it.
            var weightMode = formulationParameters.GetWeightMode();
            var formulationType = formulationParameters.GetFormulationTypeOrDefault();
            
            double completeWeight;
            switch (weightMode.Enum)
            {
                case WeightMode.WeightModeEnum.WeightOfTotal:
                    completeWeight = sum;
                    break;
                case WeightMode.WeightModeEnum.WeightOfBinder:
                    completeWeight = sumOfBinders;
                    break;
                case WeightMode.WeightModeEnum.WeightOfBinderAndWhite:
                    completeWeight = sumOfBinderAndWhite;
                    break;
                case WeightMode.WeightModeEnum.WeightOfInks:
                    // WeightOfInks is accepted only for Weight formulations; any other type throws
                    // NotSupportedException before anything is written.
                    if (FORMULATION_TYPE.Weight == formulationType)
                    {
                        completeWeight = sumOfInks;
                    }
                    else
                    {
                        throw new NotSupportedException($"Inconsistency weigh mode is {nameof(WeightMode.WeightOfInks)} but formulationType is not weight ({formulationType})");
                    }
                    break;
                default:
                    // A weight mode not listed above throws, and no amount is written.
                    throw new ArgumentOutOfRangeException(nameof(IFormulationParameters.GetWeightMode), weightMode.Enum, weightMode.ToString());
            }

            switch (formulationType)
            {
                case FORMULATION_TYPE.Solid:
                case FORMULATION_TYPE.Weight:
                case FORMULATION_TYPE.PigmentRatio:
                    // Solid, Weight and PigmentRatio store the sum as the weight.
                    formulationParameters.SetWeight(completeWeight);
                    break;
                case FORMULATION_TYPE.Volume:
                    formulationParameters.SetVolume(completeWeight);
                    break;
                case FORMULATION_TYPE.Shots:
                    // Shots converts the sum to a volume. With the defaults one shot is 29.57 /
                    // 1000 / 384 ≈ 0.0000770, so a sum of 100 shots stores a volume of about
                    // 0.00770; GetAmount divides by the same factor and gives back 100.
                    var shotVolume = formulationParameters.GetShotVolume() / 1000 / formulationParameters.GetShotFraction();
                    formulationParameters.SetVolume(completeWeight * shotVolume);
                    break;
                case FORMULATION_TYPE.Masterbatch:
                case FORMULATION_TYPE.Concentrate:
                    // Masterbatch and Concentrate store the sum as masterbatch production.
                    formulationParameters.SetMasterBatchProduction(completeWeight);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(IFormulationParameters.GetFormulationTypeOrDefault), formulationParameters.GetFormulationTypeOrDefault(), formulationParameters.GetFormulationTypeOrDefault().ToString());
            }
        }

        public static bool IsBatchCalculationModeDifferent(IReadOnlyFormulationParameters myRow, IReadOnlyFormulationParameters compareRow, int numDigits)
        {
            var isDifferent = false;
            // The tolerance comes from the digit count: numDigits 2 gives 0.01, numDigits 3 gives
            // 0.001.
            var epsilon = Math.Pow(10, -numDigits);
            // Each check ORs into the flag, so one difference is enough. Mode, leftovers and
            // addition type are compared exactly; limit and delta E use the tolerance.
            isDifferent |= myRow.GetBatchCorrectionModeOrDefault() != compareRow.GetBatchCorrectionModeOrDefault();
            isDifferent |= myRow.GetBatchCorrAllowLeftovers() != compareRow.GetBatchCorrAllowLeftovers();
            isDifferent |= myRow.GetBatchAdditionType() != compareRow.GetBatchAdditionType();
            isDifferent |= !myRow.GetBatchAdditionLimit().IsRoundedEqual(compareRow.GetBatchAdditionLimit(), epsilon);
            isDifferent |= !myRow.GetBatchAdditionDeltaE().IsRoundedEqual(compareRow.GetBatchAdditionDeltaE(), epsilon);
            // Returns as soon as a basic setting differs, so the amount checks below run only when
            // all of them match.
            if (isDifferent) return true;
            // Amounts and weight mode matter only when myRow is a batch correction adding to the
            // formulation; only myRow is tested for this, not compareRow.
            if (myRow.IsABatchCorrection() && myRow.GetBatchAdditionType() == BATCH_ADDITION_TYPE.TO_FORMULATION)
            {
                // Uses the OrDefault getters, so a null weight and a stored 100 compare as equal.
                isDifferent |= !myRow.GetWeightOrDefault().IsRoundedEqual(compareRow.GetWeightOrDefault(), epsilon);
                isDifferent |= !myRow.GetVolumeOrDefault().IsRoundedEqual(compareRow.GetVolumeOrDefault(), epsilon);
                isDifferent |= myRow.GetWeightMode() != compareRow.GetWeightMode();
            }
            return isDifferent;
        }

        /// <summary>
        /// Will fulfill the invariant for the value types.
        /// </summary>
        public void SetViscosity(double newViscosity)
        {
            // Plain assignment; afterwards GetViscosityOrDefault returns this value rather than
            // NaN.
            Viscosity = newViscosity;
        }

        /// <summary>
        /// Will fulfill the invariant for the value types.
        /// </summary>
        public void SetViscosityUnit(VISCOSITY_UNIT newViscosityUnit)
        {
            ViscosityUnit = newViscosityUnit;
        }

        /// <summary>
        /// Will fulfill the invariant for the value types.
        /// </summary>
        public void SetFormulationType(FormulationTypeSafe formulationTypeSafe)
        {
            // A null argument stores the type of FormulationTypeSafe.Default(), so this setter
            // never leaves FormulationType null.
            FormulationType = (formulationTypeSafe ?? FormulationTypeSafe.Default()).TypeEnum;
        }

        public double GetAmount()
        {
            // Runs the static calculation on this object through its interface methods.
            return GetAmount(this);
        }

        public double GetCanSize()
        {
            return CanSize;
        }

        public double GetShotVolume()
        {
            return ShotVolume;
        }

        public double GetShotFraction()
        {
            return ShotFraction;
        }

        public double? GetExistingBatchAmount()
        {
            return ExistingBatchAmount;
        }

        public string GetMasterBatchCarrier()
        {
            return MasterBatchCarrier;
        }

        public string GetInkTechnicalBinderName()
        {
            // Reads the backing field; the result is the same as the InkTechnicalBinderName
            // property.
            return inkTechnicalBinderName;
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
            return SubstrateFactor;
        }

        public double GetBatchAdditionLimit()
        {
            return BatchAdditionLimit;
        }

        public bool GetShowPercentage()
        {
            return ShowPercentage;
        }

        public int GetMaxAddPigmentsInCorrection()
        {
            return MaxAddPigmentsInCorrection;
        }

        public double GetBatchAdditionDeltaE()
        {
            return BatchAdditionDeltaE;
        }

        public bool GetBatchCorrAllowLeftovers()
        {
            return BatchCorrAllowLeftovers;
        }

        public bool GetFixFormulationConcentration()
        {
            return FixFormulationConcentration;
        }

        public bool GetUseThicknessDefinition()
        {
            return UseThicknessDefinition;
        }

        public MinMaxFixMode.MinMaxFixModeEnum GetMinMaxFixModeEnum()
        {
            return MinMaxFixModeEnum;
        }

        public bool GetKeepPigmentLoadDuringCorrection()
        {
            // Null is treated as false.
            return KeepPigmentLoadDuringCorrection ?? false;
        }

        /// <summary>
        /// Calculates current manufacturing amount, depending on amounts in given rows and current formulation type.
        /// </summary>
        public static double GetAmount(IFormulationParameters formulationParameters)
        {
            // 100 is kept for any formulation type not listed in the switch.
            double amount = 100;

            switch (formulationParameters.GetFormulationTypeOrDefault())
            {
                case FORMULATION_TYPE.Solid:
                case FORMULATION_TYPE.PigmentRatio:
                    // Solid and PigmentRatio read the weight, with the near-zero fallback of
                    // GetWeightOrDefault.
                    amount = formulationParameters.GetWeightOrDefault();
                    break;
                case FORMULATION_TYPE.Volume:
                    amount = formulationParameters.GetVolumeOrDefault();
                    break;
                case FORMULATION_TYPE.Shots:
                    // Volume of one shot, as in SetAmountBasedOnSolidRecipe, so the stored volume
                    // divided by it gives the shot count.
                    var shotVolume = formulationParameters.GetShotVolume() / 1000 / formulationParameters.GetShotFraction();
                    // Near zero, as with a ShotVolume of 0, the divisor becomes 1 and the amount
                    // equals the stored volume.
                    if (Math.Abs(shotVolume) < 0.0000001)
                        shotVolume = 1;

                    amount = formulationParameters.GetVolumeOrDefault();
                    amount /= shotVolume;
                    break;
                case FORMULATION_TYPE.Weight:
                    amount = formulationParameters.GetWeightOrDefault();
                    break;
                case FORMULATION_TYPE.Masterbatch:
                case FORMULATION_TYPE.Concentrate:
                    // Masterbatch and Concentrate read the production amount, with the same
                    // near-zero fallback.
                    amount = formulationParameters.GetMasterBatchProductionOrDefault();
                    break;
                default:
                    break;
            }

            return amount;
        }

        public static double GetAmountOrDefaultIfZero(double amount)
        {
            // Anything below 0.0000001 becomes 100: 0 and -5 both give 100, while 0.5 is kept.
            return amount < 0.0000001 ? 100 : amount;
        }

        public void CopyAmountToFormulation(double amount)
        {
            // Masterbatch and Concentrate receive the amount as production only. Every other type
            // gets it as both weight and volume, so switching among those types later still finds
            // this amount.
            var formulationType = GetFormulationTypeOrDefault();
            switch (formulationType)
            {
                case FORMULATION_TYPE.Masterbatch:
                case FORMULATION_TYPE.Concentrate:
                    {
                        MasterBatchProduction = amount;
                        break;
                    }
                default:
                    {
                        Weight = amount;
                        Volume = amount;
                        break;
                    }
            }
        }

        public void SetAllAmounts(double newAmount)
        {
            // Writes all three amounts regardless of formulation type, unlike
            // CopyAmountToFormulation.
            Weight = newAmount;
            Volume = newAmount;
            MasterBatchProduction = newAmount;
        }

        public bool GetIsViscosityOnOrDefault()
        {
            // Null is treated as false.
            return IsViscosityOn ?? default(bool);
        }

        public string GetAmountDisplayName()
        {
            var formulationType = GetFormulationTypeSafeOrDefault();
            var weightMode = this.GetWeightMode();
            // Volume cases use the weight mode's volume display name; all other types, or a null
            // FormulationTypeSafe, use its plain display name.
            if (formulationType?.IsVolumeCase == true)
            {
                return weightMode?.VolumeDisplayName;
            }

            return weightMode?.DisplayName;
        }
    }
}
