/*
 * Flat, read-only set of calculation and display settings, every getter returning a non-nullable
 * value. It holds the engine model and volumetric flag, and digit counts for colorimetry,
 * concentration, thickness, formulation and spectra. It also has a delta type with limit,
 * borderline limit and K1 to K3 factors, the many Show... flags, and contrast and metamerism
 * bounds. Further flags say whether limits, thickness and offsets come from the standard.
 */
using Selratia.Domain.Constants;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;

namespace Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;

public interface IReadOnlySubCalculationParameters
{
    bool GetVolumetric();
    ScientificEngineModel GetScientificEngineModel();
    int GetNumberOfRecipes();
    /// <summary>
    /// IReadOnlyCalculationParameters declares GetNoDigitsColorimetry beside this getter;
    /// implementers must supply both.
    /// </summary>
    int GetNumDigitsColorimetry();
    int GetNumDigitsConcentration();
    int GetNumDigitsThickness();
    DELTA_TYPE GetDeltaType();
    double GetLimit();
    double GetBorderLineLimit();
    double GetK1();
    double GetK2();
    double GetK3();
    bool GetShowMetamerism1();
    bool GetShowMetamerism2();
    bool GetShowMetamerism3();
    bool GetShowFlopIndex();
    int GetNumDigitsFormulation();
    bool GetShowFormulationCost();
    bool GetShowAbsoluteCost();
    bool GetDisableContrastOptimization();
    double GetDefaultInstrumentCorrection();
    double GetDefaultInstrumentOffset();
    bool GetShowSolids();
    bool GetShowIngredientCost();
    bool GetShowIngredientConcentration();
    bool GetShowIngredientBinderConc();
    double GetMaxDeltaE();
    int GetNumDigitsSpectra();
    string GetGeometry();
    bool GetLimitsFromStandard();
    bool GetThicknessFromStandard();
    bool GetOffsetsFromStandard();
    bool GetHideOffsetsFromResult();
    bool GetShowProductCode();
    bool GetShowIngredientCostAbsolute();
    bool GetShowNormalizedAbsoluteCost();
    bool GetShowIngredientCostNormalizedAbsolute();
    double GetMaxMi1();
    double GetMaxMi2();
    double GetContrastLowerLimit();
    double GetContrastUpperLimit();
    bool GetShowFormulationInUnits();
    bool GetShowFormulationWithoutUnits();
    bool GetShowSpecialLchDeltaValues();
    CoatingTypeEnum GetCoatingTypeEnum();
    double GetTargetContrast();
    /// <summary>
    /// This getter and the five after it match IReadOnlyQcJobBlob one for one, so a class
    /// implementing both interfaces satisfies them with one set of methods.
    /// </summary>
    string GetFilterStandardStatus();
    bool GetStatusRelativeMode();
    bool GetDensityLambdaMaxRelativeMode();
    bool GetDensityDinRelativeMode();
    bool GetDensityIsoERelativeMode();
    bool GetDensityIsoTRelativeMode();
    RENDER_CORRECTION_TYPE GetRenderCorrectionType();
}
