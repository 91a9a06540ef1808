/*
 * Implements the read-only calculation parameter interfaces directly on the typed DataSet and its
 * row classes, so the calculation reads the blob without copying it into another object. Each
 * scalar getter starts from FirstParametersRow and then checks the row's IsXNull method. It
 * returns the stored value only when both a row and a value exist, and otherwise a fixed fallback.
 * Flags fall back to false, except one. Child tables are read the same way: the first row or null,
 * and for lights and sub templates every row not marked deleted.
 */
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Framework.EncryptionDecryption;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

// The calculation code hands the parameter set itself on as
// IReadOnlyCalculationParameters.
/// <summary>
/// The parameter set read as the domain CalculationParameters reads it when it is loaded from
/// this blob (LoadCalculationParametersHandler): only the first parameters row counts, and a
/// value the blob does not hold reads as the domain default.
/// </summary>
public partial class CalculationParametersDS : IReadOnlyCalculationParameters
{
    /// <summary>
    /// The row at index 0, or null when the table has no rows. Every getter below starts from it,
    /// so a second parameters row is never read here.
    /// </summary>
    private CalculationParametersRow FirstParametersRow => CalculationParameters.Count > 0 ? CalculationParameters[0] : null;

    /// <summary>
    /// Only a missing row falls back here; with a row present, the Volumetric column is read as it
    /// stands.
    /// </summary>
    public bool GetVolumetric() => FirstParametersRow?.Volumetric ?? false;

    /// <summary>
    /// With no row, the model comes from the helper given a null bit vector rather than from a
    /// constant.
    /// </summary>
    public ScientificEngineModel GetScientificEngineModel() =>
        FirstParametersRow?.ScientificEngineModel ?? VolumetricCalculation.GetScientificEngineModelFromBitVector(null);

    /// <summary>
    /// The property pattern binds a non-null row, and IsNumberOfRecipesNull then checks the column
    /// itself. So a row whose column is unset still gives DEFAULT_NUMBER_OF_RECIPES.
    /// </summary>
    public int GetNumberOfRecipes() =>
        FirstParametersRow is { } row && !row.IsNumberOfRecipesNull() ? row.NumberOfRecipes : CalculationParametersBlob.CalculationParameters.DEFAULT_NUMBER_OF_RECIPES;

    public int GetNumDigitsColorimetry() =>
        FirstParametersRow is { } row && !row.IsNoDigitsColorimetryNull() ? row.NoDigitsColorimetry : CalculationParametersBlob.CalculationParameters.DEFAULT_NO_DIGITS_COLORIMETRY;

    /// <summary>
    /// A second name for the same value; both return whatever GetNumDigitsColorimetry reads.
    /// </summary>
    public int GetNoDigitsColorimetry() => GetNumDigitsColorimetry();

    public int GetNumDigitsConcentration() =>
        FirstParametersRow is { } row && !row.IsNoDigitsConcentrationNull() ? row.NoDigitsConcentration : CalculationParametersBlob.CalculationParameters.DEFAULT_NO_DIGITS_CONC;

    public int GetNumDigitsThickness() =>
        FirstParametersRow is { } row && !row.IsNoDigitsThicknessNull() ? row.NoDigitsThickness : CalculationParametersBlob.CalculationParameters.DEFAULT_NO_DIGITS_THICKNESS;

    /// <summary>
    /// DeltaType is kept as an int and cast back; with no value the result is the enum member
    /// numbered 0.
    /// </summary>
    public DELTA_TYPE GetDeltaType() => FirstParametersRow is { } row && !row.IsDeltaTypeNull() ? (DELTA_TYPE)row.DeltaType : default;

    /// <summary>
    /// Limit and BorderLineLimit fall back to 0, whereas InitWithDefaults writes 2.0 and 90.0. The
    /// fallback applies only to a blob lacking the column.
    /// </summary>
    public double GetLimit() => FirstParametersRow is { } row && !row.IsLimitNull() ? row.Limit : 0;

    public double GetBorderLineLimit() => FirstParametersRow is { } row && !row.IsBorderLineLimitNull() ? row.BorderLineLimit : 0;

    /// <summary>
    /// K1 falls back to 1.0 and K2 and K3 to 0. A set built by InitWithDefaults holds 1.0 in all
    /// three, so it reads 1, 1, 1, while a row with all three columns unset reads 1, 0, 0.
    /// </summary>
    public double GetK1() => FirstParametersRow is { } row && !row.IsK1Null() ? row.K1 : 1.0;

    public double GetK2() => FirstParametersRow is { } row && !row.IsK2Null() ? row.K2 : 0;

    public double GetK3() => FirstParametersRow is { } row && !row.IsK3Null() ? row.K3 : 0;

    /// <summary>
    /// Each flag is true only when a row exists, the column is set and its value is true. No row, a
    /// null column or a false value all give false.
    /// </summary>
    public bool GetShowMetamerism1() => FirstParametersRow is { } row && !row.IsShowMetamerism1Null() && row.ShowMetamerism1;

    public bool GetShowMetamerism2() => FirstParametersRow is { } row && !row.IsShowMetamerism2Null() && row.ShowMetamerism2;

    public bool GetShowMetamerism3() => FirstParametersRow is { } row && !row.IsShowMetamerism3Null() && row.ShowMetamerism3;

    public bool GetShowFlopIndex() => FirstParametersRow is { } row && !row.IsShowFlopIndexNull() && row.ShowFlopIndex;

    /// <summary>
    /// Falls back to 2 digits, not the 4 that InitWithDefaults stores.
    /// </summary>
    public int GetNumDigitsFormulation() => FirstParametersRow is { } row && !row.IsNoDigitsFormulationNull() ? row.NoDigitsFormulation : 2;

    public bool GetShowFormulationCost() => FirstParametersRow is { } row && !row.IsShowFormulationCostNull() && row.ShowFormulationCost;

    public bool GetShowAbsoluteCost() => FirstParametersRow is { } row && !row.IsShowAbsoluteCostNull() && row.ShowAbsoluteCost;

    public bool GetDisableContrastOptimization() => FirstParametersRow is { } row && !row.IsDisableContrastOptimizationNull() && row.DisableContrastOptimization;

    /// <summary>
    /// Correction and offset both fall back to 0, while InitWithDefaults stores correction 1.0 and
    /// offset 0.0.
    /// </summary>
    public double GetDefaultInstrumentCorrection() => FirstParametersRow is { } row && !row.IsDefaultInstrumentCorrectionNull() ? row.DefaultInstrumentCorrection : 0;

    public double GetDefaultInstrumentOffset() => FirstParametersRow is { } row && !row.IsDefaultInstrumentOffsetNull() ? row.DefaultInstrumentOffset : 0;

    public bool GetShowSolids() => FirstParametersRow is { } row && !row.IsShowSolidsNull() && row.ShowSolids;

    public bool GetShowIngredientCost() => FirstParametersRow is { } row && !row.IsShowIngredientCostNull() && row.ShowIngredientCost;

    public bool GetShowIngredientConcentration() => FirstParametersRow is { } row && !row.IsShowIngredientConcNull() && row.ShowIngredientConc;

    public bool GetShowIngredientBinderConc() => FirstParametersRow is { } row && !row.IsShowIngredientBinderConcNull() && row.ShowIngredientBinderConc;

    public double GetMaxDeltaE() =>
        FirstParametersRow is { } row && !row.IsMaxDeltaENull() ? row.MaxDeltaE : CalculationParametersBlob.CalculationParameters.DEFAULT_MAX_DELTA_E;

    /// <summary>
    /// Falls back to 0 digits, while InitWithDefaults stores 1.
    /// </summary>
    public int GetNumDigitsSpectra() => FirstParametersRow is { } row && !row.IsNoDigitsSpectraNull() ? row.NoDigitsSpectra : 0;

    /// <summary>
    /// An unset geometry reads as an empty string, never as null.
    /// </summary>
    public string GetGeometry() => FirstParametersRow is { } row && !row.IsGeometryNull() ? row.Geometry : string.Empty;

    public bool GetLimitsFromStandard() => FirstParametersRow is { } row && !row.IsLimitsFromStandardNull() && row.LimitsFromStandard;

    public bool GetThicknessFromStandard() => FirstParametersRow is { } row && !row.IsThicknessFromStandardNull() && row.ThicknessFromStandard;

    public bool GetOffsetsFromStandard() => FirstParametersRow is { } row && !row.IsOffsetsFromStandardNull() && row.OffsetsFromStandard;

    public bool GetShowProductCode() => FirstParametersRow is { } row && !row.IsShowProductCodeNull() && row.ShowProductCode;

    public bool GetShowIngredientCostAbsolute() => FirstParametersRow is { } row && !row.IsShowIngredientCostAbsoluteNull() && row.ShowIngredientCostAbsolute;

    public bool GetShowNormalizedAbsoluteCost() => FirstParametersRow is { } row && !row.IsShowNormalizedAbsoluteCostNull() && row.ShowNormalizedAbsoluteCost;

    public bool GetShowIngredientCostNormalizedAbsolute() =>
        FirstParametersRow is { } row && !row.IsShowIngredientCostNormalizedAbsoluteNull() && row.ShowIngredientCostNormalizedAbsolute;

    public double GetMaxMi1() => FirstParametersRow is { } row && !row.IsMaxMI1Null() ? row.MaxMI1 : CalculationParametersBlob.CalculationParameters.DEFAULT_MAX_MI1;

    public double GetMaxMi2() => FirstParametersRow is { } row && !row.IsMaxMI2Null() ? row.MaxMI2 : CalculationParametersBlob.CalculationParameters.DEFAULT_MAX_MI2;

    public bool GetShowFormulationInUnits() => FirstParametersRow is { } row && !row.IsShowFormulationInUnitsNull() && row.ShowFormulationInUnits;

    /// <summary>
    /// Unlike the other flags, a missing value reads as true.
    /// </summary>
    public bool GetShowFormulationWithoutUnits() => FirstParametersRow is not { } row || row.IsShowFormulationWithoutUnitsNull() || row.ShowFormulationWithoutUnits;

    public bool GetShowSpecialLchDeltaValues() => FirstParametersRow is { } row && !row.IsShowSpecialLCHDeltaValuesNull() && row.ShowSpecialLCHDeltaValues;

    /// <summary>
    /// Stored as an int. An unset column gives the enum member numbered 0, while InitWithDefaults
    /// stores CoatingTypeEnum.Undefined explicitly.
    /// </summary>
    public CoatingTypeEnum GetCoatingTypeEnum() => FirstParametersRow is { } row && !row.IsCoatingTypeEnumNull() ? (CoatingTypeEnum)row.CoatingTypeEnum : default;

    public double GetTargetContrast() =>
        FirstParametersRow is { } row && !row.IsTargetContrastNull() ? row.TargetContrast : CalculationParametersBlob.CalculationParameters.DEFAULT_TARGET_CONTRAST;

    /// <summary>
    /// The fallback constant is used when there is no row or no value, whereas InitWithDefaults
    /// stores the literal "StatusT".
    /// </summary>
    public string GetFilterStandardStatus() =>
        FirstParametersRow is { } row && !row.IsFilterStandardStatusNull() ? row.FilterStandardStatus : CalculationParametersBlob.CalculationParameters.DEFAULT_STATUS_FILTER;

    public bool GetStatusRelativeMode() => FirstParametersRow is { } row && !row.IsStatusRelativeModeNull() && row.StatusRelativeMode;

    public bool GetDensityLambdaMaxRelativeMode() => FirstParametersRow is { } row && !row.IsDensityLambdaMaxRelativeModeNull() && row.DensityLambdaMaxRelativeMode;

    public bool GetDensityDinRelativeMode() => FirstParametersRow is { } row && !row.IsDensityDinRelativeModeNull() && row.DensityDinRelativeMode;

    public bool GetDensityIsoERelativeMode() => FirstParametersRow is { } row && !row.IsDensityIsoERelativeModeNull() && row.DensityIsoERelativeMode;

    public bool GetDensityIsoTRelativeMode() => FirstParametersRow is { } row && !row.IsDensityIsoTRelativeModeNull() && row.DensityIsoTRelativeMode;

    /// <summary>
    /// Returns every light row not marked Deleted, whichever parameters row it belongs to; deleted
    /// rows are skipped because reading their fields throws. ToList takes a snapshot, so rows added
    /// or removed later do not show in the returned collection.
    /// </summary>
    public IReadOnlyCollection<IReadOnlyLight> GetLights() => Light.Where(r => r.RowState != System.Data.DataRowState.Deleted).ToList();

    public IReadOnlyCollection<IReadOnlySubTemplate> GetSubTemplates() => SubTemplate.Where(r => r.RowState != System.Data.DataRowState.Deleted).ToList();

    /// <summary>
    /// Only the first sort weight row counts. The result is null when the table is empty, and the
    /// caller has to handle that null.
    /// </summary>
    public IReadOnlySortWeight GetSortWeight() => SortWeight.Count > 0 ? SortWeight[0] : null;

    public IReadOnlyLeftoverTemplate GetLeftoverTemplate() => LeftoverTemplate.Count > 0 ? LeftoverTemplate[0] : null;

    /// <summary>
    /// Both delegate to the TryGet methods in the other part of this class, so the
    /// first-row-or-null rule is written once.
    /// </summary>
    public IReadOnlySubstrateAbsorbencyParameters GetSubstrateAbsorbencyParameters() => TryGetSubstrateAbsorbency();

    public IReadOnlyInkCalibratedSubstrateParameters GetInkCalibratedSubstrateParameters() => TryGetInkCalibratedSubstrateParameters();

    public partial class LightRow : IReadOnlyLight
    {
        /// <summary>
        /// Illuminant is stored as a string and Observer as an int. Each is parsed on its own, and
        /// TryFromIllAndObs combines the pair.
        /// </summary>
        public StdIlluminantObserver GetStdIlluminantObserver() =>
            StdIlluminantObserver.TryFromIllAndObs(StdIlluminant.FromString(Illuminant), StdObserver.TryGetFromInt(Observer));
    }

    public partial class SubTemplateRow : IReadOnlySubTemplate
    {
        /// <summary>
        /// An unset template OID reads as Guid.Empty and an unset name as null, so an empty Guid,
        /// not null, marks a missing template.
        /// </summary>
        public Guid GetTemplateOid() => IsTemplate_OIDNull() ? Guid.Empty : Template_OID;

        public string GetTemplateName() => IsTemplateNameNull() ? null : TemplateName;

        public Guid GetColorantSetOid() => IsColorantSetOIDNull() ? Guid.Empty : ColorantSetOID;
    }

    public partial class SortWeightRow : IReadOnlySortWeight
    {
        /// <summary>
        /// An unset Mode gives the enum member numbered 0, and every weight below falls back to 0.
        /// </summary>
        public SORT_WEIGHT_MODE GetMode() => IsModeNull() ? default : (SORT_WEIGHT_MODE)Mode;

        public double GetDeltaE() => IsDeltaENull() ? 0 : DeltaE;

        public double GetContrast() => IsContrastNull() ? 0 : Contrast;

        public double GetMetamerismIndex1() => IsMetamerismIndex1Null() ? 0 : MetamerismIndex1;

        public double GetMetamerismIndex2() => IsMetamerismIndex2Null() ? 0 : MetamerismIndex2;

        public double GetMetamerismIndex3() => IsMetamerismIndex3Null() ? 0 : MetamerismIndex3;

        public double GetCost() => IsCostNull() ? 0 : Cost;

        public double GetExpertSystem() => IsExpertSystemNull() ? 0 : ExpertSystem;
    }

    public partial class LeftoverTemplateRow : IReadOnlyLeftoverTemplate
    {
        public Guid GetTemplateOid() => IsTemplate_OIDNull() ? Guid.Empty : Template_OID;

        public string GetTemplateName() => IsTemplateNameNull() ? null : TemplateName;

        /// <summary>
        /// False unless the column is set and true.
        /// </summary>
        public bool GetUseCurrentSettings() => !IsUseCurrentSettingsNull() && UseCurrentSettings;
    }

    public partial class InkCalibratedSubstrateParametersRow : IReadOnlyInkCalibratedSubstrateParameters
    {
        /// <summary>
        /// The spectrum the CompressedSpectrum column holds; null without one.
        /// </summary>
        public double[] GetSpectrum() => IsCompressedSpectrumNull() ? null : SpectrumEncryptDecrypt.SpectrumStringToArray(CompressedSpectrum);

        /// <summary>
        /// GetFilterTypeId, in the other part of this class, gives null for an unset column.
        /// Whenever FromId returns null, the result becomes FilterType.Undefined.
        /// </summary>
        public FilterType GetFilterType() => FilterType.FromId(GetFilterTypeId()) ?? FilterType.Undefined;
    }
}
