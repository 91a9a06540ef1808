/*
 * Holds one job's calculation settings in a single mutable object. These cover limits and K
 * weights, rounding digits, show-flags, density and status filter modes, and links to lights,
 * sub-templates, sort weighting, leftover handling and substrate parameters. Most settings are a
 * private field behind a property tagged with a short model alias and, mostly, a DefaultValue
 * attribute. The Get methods at the end expose the same properties through the read-only
 * interfaces, so interface readers see every write made here. Model is the one packed value: the
 * volumetric flag and the scientific engine model are both decoded from it and written back into
 * it.
 */
using Selratia.Domain.Abstractions;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

/// <summary>
/// One set of fields serves the two read-only parameter interfaces and IWeightingInfluence, so any
/// view of the same instance reads the same values.
/// </summary>
public class CalculationParameters : ModelBase, IReadOnlyCalculationParameters, IReadOnlySubCalculationParameters, IWeightingInfluence
{
    // Defaults a blob column missing from an older blob loads as (used by the persistence).
    public const int DEFAULT_NUMBER_OF_RECIPES = Constants.Constants.DefaultNumberOfRecipes;
    /// <summary>
    /// Being const, these values are copied into each referencing assembly at build time, so a
    /// change in Constants.Constants reaches those assemblies only after they are rebuilt.
    /// </summary>
    public const int DEFAULT_NO_DIGITS_COLORIMETRY = Constants.Constants.DefaultNumDigitsColorimetry;
    public const int DEFAULT_NO_DIGITS_CONC = Constants.Constants.DefaultNumDigitsConcentration;
    public const int DEFAULT_NO_DIGITS_THICKNESS = Constants.Constants.DefaultNumDigitsThickness;
    public const double DEFAULT_MAX_DELTA_E = Constants.Constants.DefaultMaxDeltaE;
    public const double DEFAULT_MAX_MI1 = Constants.Constants.DefaultMaxMi1;
    public const double DEFAULT_MAX_MI2 = Constants.Constants.DefaultMaxMi2;
    public const double DEFAULT_CONTRAST_LOWER_LIMIT = Constants.Constants.DefaultContrastLowerLimit;
    public const double DEFAULT_CONTRAST_UPPER_LIMIT = Constants.Constants.DefaultContrastUpperLimit;
    public const double DEFAULT_TARGET_CONTRAST = Constants.Constants.DefaultContrast;

    /// <summary>
    /// A constructed instance holds 0 here, not the -3 named on Model, because a DefaultValue
    /// attribute only describes a default and assigns nothing.
    /// </summary>
    private int model;
    private int numberOfRecipes;
    private int noDigitsColorimetry;
    private int noDigitsConcentration;
    private int noDigitsThickness;
    private bool hasOpticalContact;
    private DELTA_TYPE deltaType;
    private double limit;
    private double borderLineLimit;
    private double k1 = 1.0;
    private double k2 = 1.0;
    private double k3 = 1.0;
    private bool showMetamerism1;
    private bool showMetamerism2;
    private bool showMetamerism3;
    private bool showFlopIndex;
    private int noDigitsFormulation = 2;
    private bool showFormulationCost;
    private bool showAbsoluteCost;
    private bool disableContrastOptimization;
    private RENDER_CORRECTION_TYPE renderCorrectionType;
    private double defaultInstrumentCorrection;
    private double defaultInstrumentOffset;
    private bool showSolids;
    private bool showIngredientCost;
    private bool showIngredientConcentration;
    private bool showIngredientBinderConc;
    private double maxDeltaE;
    private int noDigitsSpectra;
    private string geometry;
    private bool limitsFromStandard;
    private bool thicknessFromStandard;
    private bool offsetsFromStandard;
    private bool hideOffsetsFromResult;
    private bool showProductCode;
    private bool showIngredientCostAbsolute;
    private bool showNormalizedAbsoluteCost;
    private bool showIngredientCostNormalizedAbsolute;
    private double maxMi1;
    private double maxMi2;
    private double contrastLowerLimit;
    private double contrastUpperLimit;
    private bool showFormulationInUnits;
    private bool showFormulationWithoutUnits;
    private bool showSpecialLchDeltaValues;
    private CoatingTypeEnum coatingTypeEnum;
    private double targetContrast;
    /// <summary>
    /// Null until Lights or GetLights is first read; only those two paths create the collection.
    /// </summary>
    private ManualTrackingCollection<Light> lights;
    private ManualTrackingCollection<SubTemplate> subTemplates;
    /// <summary>
    /// Stays null until assigned, and GetSortWeight then returns that null.
    /// </summary>
    private SortWeight sortWeight;
    private LeftoverTemplate leftoverTemplate;
    /// <summary>
    /// Holds the same text as DEFAULT_STATUS_FILTER but does not reference that constant, so
    /// editing one leaves the other unchanged.
    /// </summary>
    private string filterStandardStatus = "StatusT";
    /// <summary>
    /// Four of the five relative-mode flags start true; densityIsoTRelativeMode, having no
    /// initializer, starts false.
    /// </summary>
    private bool statusRelativeMode = true;
    private bool densityLambdaMaxRelativeMode = true;
    private bool densityDinRelativeMode = true;
    private bool densityIsoERelativeMode = true;
    private bool densityIsoTRelativeMode;
    /// <summary>
    /// Both substrate parameter objects stay null until a value is assigned.
    /// </summary>
    private SubstrateAbsorbencyParameters substrateAbsorbencyParameters;
    private InkCalibratedSubstrateParameters inkCalibratedSubstrateParameters;

    /// <summary>
    /// The engine model and the volumetric flag share this one int, so assigning it directly
    /// replaces both; use SetVolumetric or SetScientificEngineModel to change only one.
    /// </summary>
    [DefaultValue(-3)]
    [ModelProperty(PropertyAlias = "Mo")]
    public int Model
    {
        get => model;
        set => model = value;
    }

    /// <summary>
    /// Backed by no field: it is decoded from Model on every read, so it follows any write to
    /// Model, including those from the two Set methods.
    /// </summary>
    [Transient(PropertyAlias = "Vo")]
    public bool Volumetric => VolumetricCalculation.IsModelVolumetric(Model);

    public void SetVolumetric(bool volumetric)
    {
        // The ScientificEngineModel argument is decoded from the current Model before the
        // assignment, so switching the volumetric flag keeps the engine model as it was.
        Model = VolumetricCalculation.GetNewBitVector(ScientificEngineModel, volumetric);
    }

    /// <summary>
    /// Decoded from Model on each read, like Volumetric; there is no separate stored engine value
    /// to keep in step.
    /// </summary>
    [Transient(PropertyAlias = "ScEnMo")]
    public ScientificEngineModel ScientificEngineModel => VolumetricCalculation.GetScientificEngineModelFromBitVector(Model);

    public void SetScientificEngineModel(ScientificEngineModel scientificEngineModel)
    {
        // Mirrors SetVolumetric: the current Volumetric flag is read from Model first, so choosing
        // another engine model keeps the volumetric setting.
        Model = VolumetricCalculation.GetNewBitVector(scientificEngineModel, Volumetric);
    }

    /// <summary>
    /// Here, as on the other properties, 10 is metadata only. A constructed instance reads 0 until
    /// a value is set or loaded, and plain fields such as this follow the same rule.
    /// </summary>
    [DefaultValue(10)]
    [ModelProperty(PropertyAlias = "NuOfRe")]
    public int NumberOfRecipes
    {
        get => numberOfRecipes;
        set => numberOfRecipes = value;
    }

    [DefaultValue(2)]
    [ModelProperty(PropertyAlias = "NoDigCol")]
    public int NoDigitsColorimetry
    {
        get => noDigitsColorimetry;
        set => noDigitsColorimetry = value;
    }

    [DefaultValue(4)]
    [ModelProperty(PropertyAlias = "NoDigCon")]
    public int NoDigitsConcentration
    {
        get => noDigitsConcentration;
        set => noDigitsConcentration = value;
    }

    [DefaultValue(4)]
    [ModelProperty(PropertyAlias = "NoDiTh")]
    public int NoDigitsThickness
    {
        get => noDigitsThickness;
        set => noDigitsThickness = value;
    }

    /// <summary>
    /// Still stored and read like the other flags; the Obsolete attribute marks uses of the
    /// property but changes nothing in how the value is kept.
    /// </summary>
    [Obsolete("This field must always be taken from the ColorantSet (it is defined by the SubIndustry"), DefaultValue(false)]
    [ModelProperty(PropertyAlias = "HaOpCo")]
    public bool HasOpticalContact
    {
        get => hasOpticalContact;
        set => hasOpticalContact = value;
    }

    /// <summary>
    /// GetDeltaType and SetDeltaType both go through this property, so the method pair and the
    /// property read and write the same field.
    /// </summary>
    [DefaultValue(0)]
    [ModelProperty(PropertyAlias = "DeTy")]
    public DELTA_TYPE DeltaType
    {
        get => deltaType;
        set => deltaType = value;
    }

    /// <summary>
    /// Limit and BorderLineLimit are stored as given with no range check, and both read 0.0 on a
    /// constructed instance until loaded or set.
    /// </summary>
    [DefaultValue(2.0)]
    [ModelProperty(PropertyAlias = "Lim")]
    public double Limit
    {
        get => limit;
        set => limit = value;
    }

    [DefaultValue(90.0)]
    [ModelProperty(PropertyAlias = "BoLiLi")]
    public double BorderLineLimit
    {
        get => borderLineLimit;
        set => borderLineLimit = value;
    }

    /// <summary>
    /// k1, k2 and k3 have initializers, so on a new instance K1, K2 and K3 are all 1.0.
    /// </summary>
    [DefaultValue(1.0)]
    [ModelProperty(PropertyAlias = "K1")]
    public double K1
    {
        get => k1;
        set => k1 = value;
    }

    [DefaultValue(1.0)]
    [ModelProperty(PropertyAlias = "K2")]
    public double K2
    {
        get => k2;
        set => k2 = value;
    }

    [DefaultValue(1.0)]
    [ModelProperty(PropertyAlias = "K3")]
    public double K3
    {
        get => k3;
        set => k3 = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "ShMe1")]
    public bool ShowMetamerism1
    {
        get => showMetamerism1;
        set => showMetamerism1 = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "ShoMe2")]
    public bool ShowMetamerism2
    {
        get => showMetamerism2;
        set => showMetamerism2 = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShoMe3")]
    public bool ShowMetamerism3
    {
        get => showMetamerism3;
        set => showMetamerism3 = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShoFlIn")]
    public bool ShowFlopIndex
    {
        get => showFlopIndex;
        set => showFlopIndex = value;
    }

    [DefaultValue(4)]
    [ModelProperty(PropertyAlias = "NoDiFo")]
    public int NoDigitsFormulation
    {
        get => noDigitsFormulation;
        set => noDigitsFormulation = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShFoCo")]
    public bool ShowFormulationCost
    {
        get => showFormulationCost;
        set => showFormulationCost = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "ShAbCo")]
    public bool ShowAbsoluteCost
    {
        get => showAbsoluteCost;
        set => showAbsoluteCost = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "DiCoOp")]
    public bool DisableContrastOptimization
    {
        get => disableContrastOptimization;
        set => disableContrastOptimization = value;
    }

    [DefaultValue((short)0)]
    [ModelProperty(PropertyAlias = "ReCoTy")]
    public RENDER_CORRECTION_TYPE RenderCorrectionType
    {
        get => renderCorrectionType;
        set => renderCorrectionType = value;
    }

    [DefaultValue(1.0)]
    [ModelProperty(PropertyAlias = "DeInCo")]
    public double DefaultInstrumentCorrection
    {
        get => defaultInstrumentCorrection;
        set => defaultInstrumentCorrection = value;
    }

    [DefaultValue(0.0)]
    [ModelProperty(PropertyAlias = "DeInOf")]
    public double DefaultInstrumentOffset
    {
        get => defaultInstrumentOffset;
        set => defaultInstrumentOffset = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "ShSo")]
    public bool ShowSolids
    {
        get => showSolids;
        set => showSolids = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShoIngCos")]
    public bool ShowIngredientCost
    {
        get => showIngredientCost;
        set => showIngredientCost = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShoIngCon")]
    public bool ShowIngredientConcentration
    {
        get => showIngredientConcentration;
        set => showIngredientConcentration = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShInBiCo")]
    public bool ShowIngredientBinderConc
    {
        get => showIngredientBinderConc;
        set => showIngredientBinderConc = value;
    }

    [DefaultValue(10.0)]
    [ModelProperty(PropertyAlias = "MaDeE")]
    public double MaxDeltaE
    {
        get => maxDeltaE;
        set => maxDeltaE = value;
    }

    [DefaultValue(1)]
    [ModelProperty(PropertyAlias = "NoDiSp")]
    public int NoDigitsSpectra
    {
        get => noDigitsSpectra;
        set => noDigitsSpectra = value;
    }

    /// <summary>
    /// Starts null on a constructed instance, and GetGeometry passes that null through unchanged,
    /// so callers needing text must handle it.
    /// </summary>
    [DefaultValue("")]
    [ModelProperty(PropertyAlias = "Ge")]
    public string Geometry
    {
        get => geometry;
        set => geometry = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "LiFrSt")]
    public bool LimitsFromStandard
    {
        get => limitsFromStandard;
        set => limitsFromStandard = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ThFrSt")]
    public bool ThicknessFromStandard
    {
        get => thicknessFromStandard;
        set => thicknessFromStandard = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "OfFrSt")]
    public bool OffsetsFromStandard
    {
        get => offsetsFromStandard;
        set => offsetsFromStandard = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "HiOfFrRe")]
    public bool HideOffsetsFromResult
    {
        get => hideOffsetsFromResult;
        set => hideOffsetsFromResult = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShPrCo")]
    public bool ShowProductCode
    {
        get => showProductCode;
        set => showProductCode = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShInCoAb")]
    public bool ShowIngredientCostAbsolute
    {
        get => showIngredientCostAbsolute;
        set => showIngredientCostAbsolute = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "ShNoAbCo")]
    public bool ShowNormalizedAbsoluteCost
    {
        get => showNormalizedAbsoluteCost;
        set => showNormalizedAbsoluteCost = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShInCoNoAb")]
    public bool ShowIngredientCostNormalizedAbsolute
    {
        get => showIngredientCostNormalizedAbsolute;
        set => showIngredientCostNormalizedAbsolute = value;
    }

    [DefaultValue(100.0)]
    [ModelProperty(PropertyAlias = "MaMi1")]
    public double MaxMi1
    {
        get => maxMi1;
        set => maxMi1 = value;
    }

    [DefaultValue(100.0)]
    [ModelProperty(PropertyAlias = "MaMi2")]
    public double MaxMi2
    {
        get => maxMi2;
        set => maxMi2 = value;
    }

    /// <summary>
    /// Neither limit setter compares the two values, so nothing here keeps ContrastLowerLimit at or
    /// below ContrastUpperLimit, or TargetContrast between them.
    /// </summary>
    [DefaultValue(0.0)]
    [ModelProperty(PropertyAlias = "CoLoLi")]
    public double ContrastLowerLimit
    {
        get => contrastLowerLimit;
        set => contrastLowerLimit = value;
    }

    [DefaultValue(100.0)]
    [ModelProperty(PropertyAlias = "CoUpLi")]
    public double ContrastUpperLimit
    {
        get => contrastUpperLimit;
        set => contrastUpperLimit = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShFoInUn")]
    public bool ShowFormulationInUnits
    {
        get => showFormulationInUnits;
        set => showFormulationInUnits = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "ShFoWiUn")]
    public bool ShowFormulationWithoutUnits
    {
        get => showFormulationWithoutUnits;
        set => showFormulationWithoutUnits = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "ShLCHD")]
    public bool ShowSpecialLchDeltaValues
    {
        get => showSpecialLchDeltaValues;
        set => showSpecialLchDeltaValues = value;
    }

    [DefaultValue(CoatingTypeEnum.Undefined)]
    [ModelProperty(PropertyAlias = "CoTyEn")]
    public CoatingTypeEnum CoatingTypeEnum
    {
        get => coatingTypeEnum;
        // Unlike most setters in this class, this one goes through ModelBase.SetValue instead of a
        // plain field write. TargetContrast, SortWeight, LeftoverTemplate and the two substrate
        // parameter properties do the same, while the others bypass SetValue.
        set => SetValue(ref coatingTypeEnum, value);
    }

    [DefaultValue(0.0)]
    [ModelProperty(PropertyAlias = "TaCo")]
    public double TargetContrast
    {
        get => targetContrast;
        set => SetValue(ref targetContrast, value);
    }

    /// <summary>
    /// No setter: the collection is created once on first read, and its contents can only be
    /// changed through the returned instance, never by replacing it.
    /// </summary>
    [ModelProperty(PropertyAlias = "Lig")]
    public virtual ManualTrackingCollection<Light> Lights =>
        lights ??= new ManualTrackingCollection<Light>();

    /// <summary>
    /// Same lazy pattern as Lights: the getter never returns null, and the first read creates an
    /// empty collection.
    /// </summary>
    [ModelProperty(PropertyAlias = "SuTe")]
    public virtual ManualTrackingCollection<SubTemplate> SubTemplates =>
        subTemplates ??= new ManualTrackingCollection<SubTemplate>();

    [ModelProperty(PropertyAlias = "SoWe")]
    public virtual SortWeight SortWeight
    {
        get => sortWeight;
        set => SetValue(ref sortWeight, value);
    }

    [ModelProperty(PropertyAlias = "LeTe")]
    public virtual LeftoverTemplate LeftoverTemplate
    {
        get => leftoverTemplate;
        set => SetValue(ref leftoverTemplate, value);
    }

    [DefaultValue("StatusT")]
    [ModelProperty(PropertyAlias = "FiStSt")]
    public string FilterStandardStatus
    {
        get => filterStandardStatus;
        set => filterStandardStatus = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "FiReMo")]
    public bool StatusRelativeMode
    {
        get => statusRelativeMode;
        set => statusRelativeMode = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "DeLaMaReMo")]
    public bool DensityLambdaMaxRelativeMode
    {
        get => densityLambdaMaxRelativeMode;
        set => densityLambdaMaxRelativeMode = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "DeDiReMo")]
    public bool DensityDinRelativeMode
    {
        get => densityDinRelativeMode;
        set => densityDinRelativeMode = value;
    }

    [DefaultValue(true)]
    [ModelProperty(PropertyAlias = "DeIsEReMo")]
    public bool DensityIsoERelativeMode
    {
        get => densityIsoERelativeMode;
        set => densityIsoERelativeMode = value;
    }

    [DefaultValue(false)]
    [ModelProperty(PropertyAlias = "DeIsTReMo")]
    public bool DensityIsoTRelativeMode
    {
        get => densityIsoTRelativeMode;
        set => densityIsoTRelativeMode = value;
    }

    [ModelProperty(PropertyAlias = "SuAb")]
    public virtual SubstrateAbsorbencyParameters SubstrateAbsorbencyParameters
    {
        get => substrateAbsorbencyParameters;
        set => SetValue(ref substrateAbsorbencyParameters, value);
    }

    [ModelProperty(PropertyAlias = "inCaSuPa")]
    public virtual InkCalibratedSubstrateParameters InkCalibratedSubstrateParameters
    {
        get => inkCalibratedSubstrateParameters;
        set => SetValue(ref inkCalibratedSubstrateParameters, value);
    }

    /// <summary>
    /// GetDeltaType and SetDeltaType are equivalent to reading and assigning DeltaType, so the
    /// interface path and the property path cannot diverge.
    /// </summary>
    public DELTA_TYPE GetDeltaType() => DeltaType;
    public void SetDeltaType(DELTA_TYPE newDeltaType) => DeltaType = newDeltaType;
    public RENDER_CORRECTION_TYPE GetRenderCorrectionType() => RenderCorrectionType;
    /// <summary>
    /// GetVolumetric and GetScientificEngineModel decode Model on each call, so they track every
    /// Model change without caching.
    /// </summary>
    public bool GetVolumetric() => Volumetric;
    public Constants.ScientificEngineModel GetScientificEngineModel() => ScientificEngineModel;
    /// <summary>
    /// Each of these getters returns the live property value at call time, with no rounding,
    /// clamping or substitution of the DefaultValue figures.
    /// </summary>
    public int GetNumberOfRecipes() => NumberOfRecipes;
    public int GetNumDigitsColorimetry() => NoDigitsColorimetry;
    public int GetNumDigitsConcentration() => NoDigitsConcentration;
    public int GetNumDigitsThickness() => NoDigitsThickness;
    public double GetLimit() => Limit;
    public double GetBorderLineLimit() => BorderLineLimit;
    public double GetK1() => K1;
    public double GetK2() => K2;
    public double GetK3() => K3;
    public bool GetShowMetamerism1() => ShowMetamerism1;
    public bool GetShowMetamerism2() => ShowMetamerism2;
    public bool GetShowMetamerism3() => ShowMetamerism3;
    public bool GetShowFlopIndex() => ShowFlopIndex;
    public int GetNumDigitsFormulation() => NoDigitsFormulation;
    public bool GetShowFormulationCost() => ShowFormulationCost;
    public bool GetShowAbsoluteCost() => ShowAbsoluteCost;
    public bool GetDisableContrastOptimization() => DisableContrastOptimization;
    public double GetDefaultInstrumentCorrection() => DefaultInstrumentCorrection;
    public double GetDefaultInstrumentOffset() => DefaultInstrumentOffset;
    public bool GetShowSolids() => ShowSolids;
    public bool GetShowIngredientCost() => ShowIngredientCost;
    public bool GetShowIngredientConcentration() => ShowIngredientConcentration;
    public bool GetShowIngredientBinderConc() => ShowIngredientBinderConc;
    public double GetMaxDeltaE() => MaxDeltaE;
    public int GetNumDigitsSpectra() => NoDigitsSpectra;
    public string GetGeometry() => Geometry;
    public bool GetLimitsFromStandard() => LimitsFromStandard;
    public bool GetThicknessFromStandard() => ThicknessFromStandard;
    public bool GetOffsetsFromStandard() => OffsetsFromStandard;
    public bool GetHideOffsetsFromResult() => HideOffsetsFromResult;
    public bool GetShowProductCode() => ShowProductCode;
    public bool GetShowIngredientCostAbsolute() => ShowIngredientCostAbsolute;
    public bool GetShowNormalizedAbsoluteCost() => ShowNormalizedAbsoluteCost;
    public bool GetShowIngredientCostNormalizedAbsolute() => ShowIngredientCostNormalizedAbsolute;
    public double GetMaxMi1() => MaxMi1;
    public double GetMaxMi2() => MaxMi2;
    public double GetContrastLowerLimit() => ContrastLowerLimit;
    public double GetContrastUpperLimit() => ContrastUpperLimit;
    public bool GetShowFormulationInUnits() => ShowFormulationInUnits;
    public bool GetShowFormulationWithoutUnits() => ShowFormulationWithoutUnits;
    public bool GetShowSpecialLchDeltaValues() => ShowSpecialLchDeltaValues;
    public CoatingTypeEnum GetCoatingTypeEnum() => CoatingTypeEnum;
    public double GetTargetContrast() => TargetContrast;
    /// <summary>
    /// Returns the live collection typed as a read-only view, not a snapshot. On a fresh instance
    /// the call creates the empty collection as a side effect.
    /// </summary>
    public IReadOnlyCollection<IReadOnlyLight> GetLights() => Lights;
    /// <summary>
    /// Same as GetLights: the returned view is the SubTemplates instance itself, created on first
    /// use.
    /// </summary>
    public IReadOnlyCollection<IReadOnlySubTemplate> GetSubTemplates() => SubTemplates;
    /// <summary>
    /// Returns null while SortWeight is unset; GetLeftoverTemplate and the two substrate getters
    /// below behave the same way for their properties.
    /// </summary>
    public IReadOnlySortWeight GetSortWeight() => SortWeight;
    public IReadOnlyLeftoverTemplate GetLeftoverTemplate() => LeftoverTemplate;
    /// <summary>
    /// Returns "StatusT" on a constructed instance because of the field initializer, and returns
    /// whatever was assigned afterwards.
    /// </summary>
    public string GetFilterStandardStatus() => FilterStandardStatus;
    public bool GetStatusRelativeMode() => StatusRelativeMode;
    public bool GetDensityLambdaMaxRelativeMode() => DensityLambdaMaxRelativeMode;
    public bool GetDensityDinRelativeMode() => DensityDinRelativeMode;
    public bool GetDensityIsoERelativeMode() => DensityIsoERelativeMode;
    public bool GetDensityIsoTRelativeMode() => DensityIsoTRelativeMode;
    public IReadOnlySubstrateAbsorbencyParameters GetSubstrateAbsorbencyParameters() => SubstrateAbsorbencyParameters;
    public IReadOnlyInkCalibratedSubstrateParameters GetInkCalibratedSubstrateParameters() => InkCalibratedSubstrateParameters;
    /// <summary>
    /// Returns the same value as GetNumDigitsColorimetry; both read NoDigitsColorimetry.
    /// </summary>
    public int GetNoDigitsColorimetry() => NoDigitsColorimetry;

    /// <summary>The FilterStandardStatus initial value, for blobs that carry none.</summary>
    public const string DEFAULT_STATUS_FILTER = "StatusT";

    /// <summary>Stored Model values; Unkown is the empty bit vector, which decodes to ScientificEngineModel.Na.</summary>
    public enum Models
    {
        /// <summary>
        /// Defined by casting ScientificEngineModel.Na, so Models.Unkown and that engine value give
        /// the same int.
        /// </summary>
        Unkown = (int)ScientificEngineModel.Na,
    }
}
