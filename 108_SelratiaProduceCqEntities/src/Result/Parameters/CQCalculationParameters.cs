using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Result.Enums;

namespace Selratia.Produce.Cq.Entities.Result.Parameters;

/// <summary>
///     Represents the calculation parameters for CQ operations.
/// </summary>
/// <param name="Oid">The unique identifier.</param>
/// <param name="Model">The model identifier.</param>
/// <param name="NumberOfRecipes">The number of recipes.</param>
/// <param name="NoDigitsColorimetry">The number of digits for colorimetry.</param>
/// <param name="NoDigitsConcentration">The number of digits for concentration.</param>
/// <param name="NoDigitsThickness">The number of digits for thickness.</param>
/// <param name="HasOpticalContact">Indicates whether optical contact is present.</param>
/// <param name="DeltaType">The type of Delta used in color difference calculations.</param>
/// <param name="Limit">The color difference limit.</param>
/// <param name="BorderLineLimit">The border line limit.</param>
/// <param name="K1">The first constant for color difference calculation.</param>
/// <param name="K2">The second constant for color difference calculation.</param>
/// <param name="K3">The third constant for color difference calculation.</param>
/// <param name="ShowMetamerism1">Indicates whether to show the first metamerism value.</param>
/// <param name="ShowMetamerism2">Indicates whether to show the second metamerism value.</param>
/// <param name="ShowMetamerism3">Indicates whether to show the third metamerism value.</param>
/// <param name="ShowFlopIndex">Indicates whether to show the Flop index.</param>
/// <param name="NoDigitsFormulation">The number of digits for formulation.</param>
/// <param name="ShowFormulationCost">Indicates whether to show the formulation cost.</param>
/// <param name="ShowAbsoluteCost">Indicates whether to show the absolute cost.</param>
/// <param name="DisableContrastOptimization">Indicates whether to disable contrast optimization.</param>
/// <param name="RenderCorrectionType">The type of render correction.</param>
/// <param name="DefaultInstrumentCorrection">The default instrument correction value.</param>
/// <param name="DefaultInstrumentOffset">The default instrument offset value.</param>
/// <param name="ShowSolids">Indicates whether to show solids.</param>
/// <param name="ShowIngredientCost">Indicates whether to show ingredient cost.</param>
/// <param name="ShowIngredientConcentration">Indicates whether to show ingredient concentration.</param>
/// <param name="ShowIngredientBinderConc">Indicates whether to show ingredient binder concentration.</param>
/// <param name="MaxDeltaE">The maximum delta E value.</param>
/// <param name="NoDigitsSpectra">The number of digits for spectra.</param>
/// <param name="Geometry">The geometry setting.</param>
/// <param name="LimitsFromStandard">Indicates whether limits are taken from standard.</param>
/// <param name="ThicknessFromStandard">Indicates whether thickness is taken from standard.</param>
/// <param name="OffsetsFromStandard">Indicates whether offsets are taken from standard.</param>
/// <param name="HideOffsetsFromResult">Indicates whether to hide offsets from the result.</param>
/// <param name="ShowProductCode">Indicates whether to show product code.</param>
/// <param name="ShowIngredientCostAbsolute">Indicates whether to show ingredient cost absolute.</param>
/// <param name="ShowNormalizedAbsoluteCost">Indicates whether to show normalized absolute cost.</param>
/// <param name="ShowIngredientCostNormalizedAbsolute">Indicates whether to show ingredient cost normalized absolute.</param>
/// <param name="MaxMi1">The maximum Mi1 value.</param>
/// <param name="MaxMi2">The maximum Mi2 value.</param>
/// <param name="ContrastLowerLimit">The contrast lower limit.</param>
/// <param name="ContrastUpperLimit">The contrast upper limit.</param>
/// <param name="ShowFormulationInUnits">Indicates whether to show formulation in units.</param>
/// <param name="ShowFormulationWithoutUnits">Indicates whether to show formulation without units.</param>
/// <param name="ShowSpecialLchDeltaValues">Indicates whether to show special LCH delta values.</param>
/// <param name="CoatingTypeEnum">The coating type enum.</param>
/// <param name="TargetContrast">The target contrast value.</param>
/// <param name="Lights">The list of lights.</param>
/// <param name="SubTemplates">The list of sub templates.</param>
/// <param name="SortWeight">The sort weight.</param>
/// <param name="LeftoverTemplate">The leftover template.</param>
/// <param name="SubstrateAbsorbencyParameters">The substrate absorbency parameters.</param>
/// <param name="FilterStandardStatus">The filter standard status.</param>
/// <param name="StatusRelativeMode">Indicates whether status relative mode is enabled.</param>
/// <param name="DensityLambdaMaxRelativeMode">Indicates whether density lambda max relative mode is enabled.</param>
/// <param name="DensityDinRelativeMode">Indicates whether density DIN relative mode is enabled.</param>
/// <param name="DensityIsoERelativeMode">Indicates whether density ISO E relative mode is enabled.</param>
/// <param name="DensityIsoTRelativeMode">Indicates whether density ISO T relative mode is enabled.</param>
/// <param name="InkCalibratedSubstrateParameters">The ink calibrated substrate parameters.</param>
/// <param name="ResultType">The type of result to display.</param>
public record CQCalculationParameters(
    Guid Oid,
    int Model,
    int NumberOfRecipes,
    int NoDigitsColorimetry,
    int NoDigitsConcentration,
    int NoDigitsThickness,
    bool HasOpticalContact,
    CQDELTA_TYPEEnum DeltaType,
    double Limit,
    double BorderLineLimit,
    double K1,
    double K2,
    double K3,
    bool ShowMetamerism1,
    bool ShowMetamerism2,
    bool ShowMetamerism3,
    bool ShowFlopIndex,
    int NoDigitsFormulation,
    bool ShowFormulationCost,
    bool ShowAbsoluteCost,
    bool DisableContrastOptimization,
    CQRenderCorrectionTypeEnum RenderCorrectionType,
    double DefaultInstrumentCorrection,
    double DefaultInstrumentOffset,
    bool ShowSolids,
    bool ShowIngredientCost,
    bool ShowIngredientConcentration,
    bool ShowIngredientBinderConc,
    double MaxDeltaE,
    int NoDigitsSpectra,
    string? Geometry,
    bool LimitsFromStandard,
    bool ThicknessFromStandard,
    bool OffsetsFromStandard,
    bool HideOffsetsFromResult,
    bool ShowProductCode,
    bool ShowIngredientCostAbsolute,
    bool ShowNormalizedAbsoluteCost,
    bool ShowIngredientCostNormalizedAbsolute,
    double MaxMi1,
    double MaxMi2,
    double ContrastLowerLimit,
    double ContrastUpperLimit,
    bool ShowFormulationInUnits,
    bool ShowFormulationWithoutUnits,
    bool ShowSpecialLchDeltaValues,
    CQCoatingTypeEnum CoatingTypeEnum,
    double TargetContrast,
    List<CQLight> Lights,
    List<CQSubTemplate> SubTemplates,
    CQSortWeight SortWeight,
    CQLeftoverTemplate LeftoverTemplate,
    CQSubstrateAbsorbencyParameters SubstrateAbsorbencyParameters,
    string FilterStandardStatus,
    bool StatusRelativeMode,
    bool DensityLambdaMaxRelativeMode,
    bool DensityDinRelativeMode,
    bool DensityIsoERelativeMode,
    bool DensityIsoTRelativeMode,
    CqInkCalibratedSubstrateParameters InkCalibratedSubstrateParameters,
    CQResultType? ResultType = null)
{
    // Bit 1 (value 2) of Model marks optical data as volumetric. The same int also carries the
    // engine model, so any new flag must not reuse a bit that engine values depend on. Otherwise
    // both decoders would misread it.
    public const int VolumetricOpticalDataFlag = (1 << 1);

    // Recomputed from Model on each access. It is not stored, so it cannot drift from Model.
    public bool Volumetric => IsModelVolumetric(Model);
    // Derived from Model on every read, so it always stays consistent with Model, including on
    // copies made with a "with" expression.
    public CQScientificEngineModelEnum ScientificEngineModel => GetScientificEngineModelFromBitVector(Model);

    // Accepts a nullable model so callers holding an optional value can test it directly, without
    // unwrapping it first.
    public static bool IsModelVolumetric(int? bitVector)
    {
        // A missing model counts as not volumetric rather than raising an error.
        if (!bitVector.HasValue)
            return false;

        // Comparing against the flag itself, not just testing for non-zero, means only bit 1
        // decides the result. Any other bits set alongside it, such as the engine model bits, are
        // ignored. For example, Model 6 is volumetric, while Model 5 (binary 101) is not.
        return (bitVector.Value & VolumetricOpticalDataFlag) == VolumetricOpticalDataFlag;
    }

    // Recovers the engine model from the same bit field that holds the volumetric flag. The two
    // decoders split the int between them.
    public static CQScientificEngineModelEnum GetScientificEngineModelFromBitVector(int? bitVector)
    {
        // A missing model maps to Na, so callers always get an enum value back and never a null.
        if (!bitVector.HasValue)
            return CQScientificEngineModelEnum.Na;

        // Clearing only the volumetric bit leaves every other bit, so the enum value is the model
        // with bit 1 removed. For example, Model 6 (binary 110) gives engine value 4, and Model 3
        // (binary 011) gives engine value 1. No range check is done, so bits that match no defined
        // member still come back as an undefined enum value. Negative models keep their sign bits.
        return (CQScientificEngineModelEnum)(bitVector.Value & ~VolumetricOpticalDataFlag);
    }
}
