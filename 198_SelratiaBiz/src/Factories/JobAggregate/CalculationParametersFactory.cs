/*
 * Builds CalculationParameters entities through one positional Create that takes every setting and
 * writes each onto a blank instance from the base factory. CreateEmpty feeds that Create a fixed
 * set of default literals plus default sub-objects from the injected factories. The copy overload
 * feeds it the getters of an IReadOnlyCalculationParameters source in the same order. Nested parts
 * (sub-templates, lights, sort weight, leftover template, substrate absorbency and ink-calibrated
 * substrate parameters) are rebuilt through their own factories, and a null nested input is
 * replaced by that factory's empty or default result.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using System.Collections.Generic;

namespace Selratia.Biz.Factories.JobAggregate;

/// <summary>
/// Implements ICalculationParametersFactory on top of EntityFactoryBase, whose parameterless Create
/// supplies the blank entity that the full overload fills in.
/// </summary>
public class CalculationParametersFactory : EntityFactoryBase<CalculationParameters>, ICalculationParametersFactory
{
    /// <summary>
    /// The full Create uses every one of these sub-factories to build the nested object it stores,
    /// or the fallback when the input is null; all of them except subTemplateFactory are also
    /// called by CreateEmpty for its default arguments.
    /// </summary>
    private readonly ICombiParamsLightFactory combiParamsLightFactory;
    private readonly ISubTemplateFactory subTemplateFactory;
    private readonly ISortWeightFactory sortWeightFactory;
    private readonly ILeftoverTemplateFactory leftoverTemplateFactory;
    private readonly ISubstrateAbsorbencyParametersFactory substrateAbsorbencyParametersFactory;
    private readonly IInkCalibratedSubstrateParametersFactory inkCalibratedSubstrateParametersFactory;

    /// <summary>
    /// The sub-factories are stored without null checks, so a null one fails only when a Create
    /// path first calls a member on it.
    /// </summary>
    public CalculationParametersFactory(
        ICombiParamsLightFactory combiParamsLightFactory,
        ISubTemplateFactory subTemplateFactory,
        ISortWeightFactory sortWeightFactory,
        ILeftoverTemplateFactory leftoverTemplateFactory,
        ISubstrateAbsorbencyParametersFactory substrateAbsorbencyParametersFactory,
        IInkCalibratedSubstrateParametersFactory inkCalibratedSubstrateParametersFactory
    ) : base()
    {
        this.combiParamsLightFactory = combiParamsLightFactory;
        this.subTemplateFactory = subTemplateFactory;
        this.sortWeightFactory = sortWeightFactory;
        this.leftoverTemplateFactory = leftoverTemplateFactory;
        this.substrateAbsorbencyParametersFactory = substrateAbsorbencyParametersFactory;
        this.inkCalibratedSubstrateParametersFactory = inkCalibratedSubstrateParametersFactory;
    }

    /// <summary>
    /// The positional values below must line up with the full Create's parameter list. Many
    /// neighbouring parameters share a type (bool, double, int), so a shifted value still compiles
    /// and silently lands in the wrong setting.
    /// </summary>
    public CalculationParameters CreateEmpty()
    {

        // Read positionally, the defaults are: 10 recipes, 2/4/1 digits for colorimetry,
        // concentration and thickness, limit 2.0 and borderline limit 90.0, K1 to K3 all 1.0, and
        // 4 formulation digits. The literal 0 is the render correction type, since C# converts a
        // constant 0 to any enum. Instrument correction is 1.0 and offset 0.0, max delta E 10 is
        // widened to double, max Mi is 100/100, contrast limits run 0 to 100 and target contrast
        // is 0. The sub-object defaults are not null, so the full Create passes them through the
        // sub-factories again.
        return this.Create(
            ScientificEngineModel.Unknown,
            false,
            10,
            2,
            4,
            1,
            DeltaAttributeType.Default().DeltaType,
            2.0,
            90.0,
            1.0,
            1.0,
            1.0,
            true,
            true,
            false,
            false,
            4,
            false,
            true,
            false,
            0,
            1.0d,
            0.0,
            true,
            false,
            false,
            false,
            10,
            1,
            "",
            false,
            false,
            false,
            false,
            false,
            false,
            true,
            false,
            100,
            100,
            0,
            100,
            false,
            true,
            false,
            CoatingTypeEnum.Undefined,
            0,
            new SubTemplate[] { },
            this.combiParamsLightFactory.CreateDefaultLights(),
            this.sortWeightFactory.CreateEmpty(),
            this.leftoverTemplateFactory.CreateEmpty(),
            "StatusT",
            true,
            this.substrateAbsorbencyParametersFactory.CreateEmpty(),
            this.inkCalibratedSubstrateParametersFactory.CreateEmpty()
        );
    }

    /// <summary>
    /// Copies a read-only parameters object by reading each value through its getter and handing it
    /// to the full Create, so the nested parts end up as whatever the sub-factories build from the
    /// source's parts.
    /// </summary>
    public CalculationParameters Create(
        IReadOnlyCalculationParameters calculationParameters
    )
    {
        // The source itself must not be null, while any nested getter may return null; the full
        // Create turns those nulls into empty or default parts.
        Check.ArgumentNullCheck(calculationParameters, nameof(calculationParameters), nameof(CalculationParametersFactory.Create));

        // Getter order mirrors the full Create's parameters one to one. The NumDigits getters feed
        // the noDigits parameters, and GetFilterStandardStatus and GetStatusRelativeMode feed
        // filterStatus and relativeMode.
        return this.Create(
            calculationParameters.GetScientificEngineModel(),
            calculationParameters.GetVolumetric(),
            calculationParameters.GetNumberOfRecipes(),
            calculationParameters.GetNumDigitsColorimetry(),
            calculationParameters.GetNumDigitsConcentration(),
            calculationParameters.GetNumDigitsThickness(),
            calculationParameters.GetDeltaType(),
            calculationParameters.GetLimit(),
            calculationParameters.GetBorderLineLimit(),
            calculationParameters.GetK1(),
            calculationParameters.GetK2(),
            calculationParameters.GetK3(),
            calculationParameters.GetShowMetamerism1(),
            calculationParameters.GetShowMetamerism2(),
            calculationParameters.GetShowMetamerism3(),
            calculationParameters.GetShowFlopIndex(),
            calculationParameters.GetNumDigitsFormulation(),
            calculationParameters.GetShowFormulationCost(),
            calculationParameters.GetShowAbsoluteCost(),
            calculationParameters.GetDisableContrastOptimization(),
            calculationParameters.GetRenderCorrectionType(),
            calculationParameters.GetDefaultInstrumentCorrection(),
            calculationParameters.GetDefaultInstrumentOffset(),
            calculationParameters.GetShowSolids(),
            calculationParameters.GetShowIngredientCost(),
            calculationParameters.GetShowIngredientConcentration(),
            calculationParameters.GetShowIngredientBinderConc(),
            calculationParameters.GetMaxDeltaE(),
            calculationParameters.GetNumDigitsSpectra(),
            calculationParameters.GetGeometry(),
            calculationParameters.GetLimitsFromStandard(),
            calculationParameters.GetThicknessFromStandard(),
            calculationParameters.GetOffsetsFromStandard(),
            calculationParameters.GetHideOffsetsFromResult(),
            calculationParameters.GetShowProductCode(),
            calculationParameters.GetShowIngredientCostAbsolute(),
            calculationParameters.GetShowNormalizedAbsoluteCost(),
            calculationParameters.GetShowIngredientCostNormalizedAbsolute(),
            calculationParameters.GetMaxMi1(),
            calculationParameters.GetMaxMi2(),
            calculationParameters.GetContrastLowerLimit(),
            calculationParameters.GetContrastUpperLimit(),
            calculationParameters.GetShowFormulationInUnits(),
            calculationParameters.GetShowFormulationWithoutUnits(),
            calculationParameters.GetShowSpecialLchDeltaValues(),
            calculationParameters.GetCoatingTypeEnum(),
            calculationParameters.GetTargetContrast(),
            calculationParameters.GetSubTemplates(),
            calculationParameters.GetLights(),
            calculationParameters.GetSortWeight(),
            calculationParameters.GetLeftoverTemplate(),
            calculationParameters.GetFilterStandardStatus(),
            calculationParameters.GetStatusRelativeMode(),
            calculationParameters.GetSubstrateAbsorbencyParameters(),
            calculationParameters.GetInkCalibratedSubstrateParameters()
        );
    }

    /// <summary>
    /// Assigns every scalar and string argument unchanged, with no range, ordering or null checks.
    /// For example, a ContrastLowerLimit above ContrastUpperLimit, or a null geometry, is stored as
    /// passed. The six nested parts are built through the sub-factories.
    /// </summary>
    public CalculationParameters Create(
        ScientificEngineModel scientificEngineModel,
        bool volumetric,
        int numberOfRecipes,
        int noDigitsColorimetry,
        int noDigitsConcentration,
        int noDigitsThickness,
        DELTA_TYPE deltaType,
        double limit,
        double borderLineLimit,
        double k1,
        double k2,
        double k3,
        bool showMetamerism1,
        bool showMetamerism2,
        bool showMetamerism3,
        bool showFlopIndex,
        int noDigitsFormulation,
        bool showFormulationCost,
        bool showAbsoluteCost,
        bool disableContrastOptimization,
        RENDER_CORRECTION_TYPE renderCorrectionType,
        double defaultInstrumentCorrection,
        double defaultInstrumentOffset,
        bool showSolids,
        bool showIngredientCost,
        bool showIngredientConcentration,
        bool showIngredientBinderConc,
        double maxDeltaE,
        int noDigitsSpectra,
        string geometry,
        bool limitsFromStandard,
        bool thicknessFromStandard,
        bool offsetsFromStandard,
        bool hideOffsetsFromResult,
        bool showProductCode,
        bool showIngredientCostAbsolute,
        bool showNormalizedAbsoluteCost,
        bool showIngredientCostNormalizedAbsolute,
        double maxMi1,
        double maxMi2,
        double contrastLowerLimit,
        double contrastUpperLimit,
        bool showFormulationInUnits,
        bool showFormulationWithoutUnits,
        bool showSpecialLchDeltaValues,
        CoatingTypeEnum coatingTypeEnum,
        double targetContrast,
        IReadOnlyCollection<IReadOnlySubTemplate> subTemplates,
        IReadOnlyCollection<IReadOnlyLight> lights,
        IReadOnlySortWeight sortWeight,
        IReadOnlyLeftoverTemplate leftoverTemplate,
        string filterStatus,
        bool relativeMode,
        IReadOnlySubstrateAbsorbencyParameters substrateAbsorbencyParameters,
        IReadOnlyInkCalibratedSubstrateParameters inkCalibratedSubstrateParameters
    )
    {
        // Everything after this line only writes to the instance returned by the base factory's
        // parameterless Create.
        var calculationParameters = this.Create();
        // Scientific engine model and volumetric flag go through setter methods; every other value
        // here is a plain property assignment.
        calculationParameters.SetScientificEngineModel(scientificEngineModel);
        calculationParameters.SetVolumetric(volumetric);
        calculationParameters.NumberOfRecipes = numberOfRecipes;
        calculationParameters.NoDigitsColorimetry = noDigitsColorimetry;
        calculationParameters.NoDigitsConcentration = noDigitsConcentration;
        calculationParameters.NoDigitsThickness = noDigitsThickness;
        calculationParameters.DeltaType = deltaType;
        calculationParameters.Limit = limit;
        calculationParameters.BorderLineLimit = borderLineLimit;
        calculationParameters.K1 = k1;
        calculationParameters.K2 = k2;
        calculationParameters.K3 = k3;
        calculationParameters.ShowMetamerism1 = showMetamerism1;
        calculationParameters.ShowMetamerism2 = showMetamerism2;
        calculationParameters.ShowMetamerism3 = showMetamerism3;
        calculationParameters.ShowFlopIndex = showFlopIndex;
        calculationParameters.NoDigitsFormulation = noDigitsFormulation;
        calculationParameters.ShowFormulationCost = showFormulationCost;
        calculationParameters.ShowAbsoluteCost = showAbsoluteCost;
        calculationParameters.DisableContrastOptimization = disableContrastOptimization;
        calculationParameters.RenderCorrectionType = renderCorrectionType;
        calculationParameters.DefaultInstrumentCorrection = defaultInstrumentCorrection;
        calculationParameters.DefaultInstrumentOffset = defaultInstrumentOffset;
        calculationParameters.ShowSolids = showSolids;
        calculationParameters.ShowIngredientCost = showIngredientCost;
        calculationParameters.ShowIngredientConcentration = showIngredientConcentration;
        calculationParameters.ShowIngredientBinderConc = showIngredientBinderConc;
        calculationParameters.MaxDeltaE = maxDeltaE;
        calculationParameters.NoDigitsSpectra = noDigitsSpectra;
        calculationParameters.Geometry = geometry;
        calculationParameters.LimitsFromStandard = limitsFromStandard;
        calculationParameters.ThicknessFromStandard = thicknessFromStandard;
        calculationParameters.OffsetsFromStandard = offsetsFromStandard;
        calculationParameters.HideOffsetsFromResult = hideOffsetsFromResult;
        calculationParameters.ShowProductCode = showProductCode;
        calculationParameters.ShowIngredientCostAbsolute = showIngredientCostAbsolute;
        calculationParameters.ShowNormalizedAbsoluteCost = showNormalizedAbsoluteCost;
        calculationParameters.ShowIngredientCostNormalizedAbsolute = showIngredientCostNormalizedAbsolute;
        calculationParameters.MaxMi1 = maxMi1;
        calculationParameters.MaxMi2 = maxMi2;
        calculationParameters.ContrastLowerLimit = contrastLowerLimit;
        calculationParameters.ContrastUpperLimit = contrastUpperLimit;
        calculationParameters.ShowFormulationInUnits = showFormulationInUnits;
        calculationParameters.ShowFormulationWithoutUnits = showFormulationWithoutUnits;
        calculationParameters.ShowSpecialLchDeltaValues = showSpecialLchDeltaValues;
        calculationParameters.CoatingTypeEnum = coatingTypeEnum;
        calculationParameters.TargetContrast = targetContrast;
        // AddRange appends to the SubTemplates collection that the new instance already exposes. A
        // null input adds nothing via the empty collection expression; otherwise the sub-template
        // factory converts the read-only templates. An empty input, as passed by CreateEmpty,
        // still goes through subTemplateFactory.Create.
        calculationParameters.SubTemplates.AddRange(subTemplates == null ? [] : this.subTemplateFactory.Create(subTemplates));
        // Unlike sub-templates, null lights fall back to the default light set rather than to
        // none. A non-null collection, including the defaults CreateEmpty passes in, is rebuilt by
        // CreateLight.
        calculationParameters.Lights.AddRange(lights == null ? this.combiParamsLightFactory.CreateDefaultLights() : this.combiParamsLightFactory.CreateLight(lights));
        // Sort weight, leftover template and the two substrate parameter blocks follow one
        // pattern: null becomes the sub-factory's empty value, and anything else is passed to the
        // sub-factory's Create to build the stored object.
        calculationParameters.SortWeight = sortWeight == null ? this.sortWeightFactory.CreateEmpty() : this.sortWeightFactory.Create(sortWeight);
        calculationParameters.LeftoverTemplate = leftoverTemplate == null ? this.leftoverTemplateFactory.CreateEmpty() : this.leftoverTemplateFactory.Create(leftoverTemplate);
        // Stored as given; CreateEmpty supplies the literal StatusT together with relative mode
        // switched on.
        calculationParameters.FilterStandardStatus = filterStatus;
        calculationParameters.StatusRelativeMode = relativeMode;
        calculationParameters.SubstrateAbsorbencyParameters = substrateAbsorbencyParameters == null ? this.substrateAbsorbencyParametersFactory.CreateEmpty() : this.substrateAbsorbencyParametersFactory.Create(substrateAbsorbencyParameters);
        calculationParameters.InkCalibratedSubstrateParameters = inkCalibratedSubstrateParameters == null ? this.inkCalibratedSubstrateParametersFactory.CreateEmpty()
                                                                                                          : this.inkCalibratedSubstrateParametersFactory.Create(inkCalibratedSubstrateParameters);
        return calculationParameters;
    }
}
