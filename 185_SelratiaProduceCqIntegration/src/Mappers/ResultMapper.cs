/*
 * Converts between the stored job entities (results, recipes and their calculation, combinatorics,
 * expert-system and formulation-unit data) and the Cq transport records, in both directions, as
 * extension methods. On export, ToCQResult copies the result's scalar fields, maps its samples,
 * and passes each parameter blob to its own mapper. Those mappers build positional Cq records and
 * use small enum switches for every enum they carry. On import, the methods in the TO DOMAIN
 * region build domain objects with initializers and then add child items one by one; combinatorics
 * children come from factories passed in by the caller. Nothing here holds state, so the methods
 * can be called in any order.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CalculationParametersBlob;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Common.Enums;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Entities.Result.Enums;
using Selratia.Produce.Cq.Entities.Result.Parameters;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Specify.Infrastructure.Persistence.Entities.Enums;
using CombinatoricsParametersBlob = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using ExpertSystemParametersBlob = Selratia.Domain.DbEntities.JobAggregate.ExpertSystemParametersBlob;
using FormulationParametersBlob = Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;

namespace Selratia.Produce.Cq.Integration.Mappers;

/// <summary>
/// Static holder for the mapping extensions; it has no fields, so every method depends only on its
/// arguments and on the factories passed in.
/// </summary>
public static class ResultMapper
{
    /// <summary>
    ///     Maps an EF <see cref="Result" /> to the Cq <see cref="CQResult" />.
    /// </summary>
    public static CQResult ToCQResult(this Result result,
        ISumLimitsFactory sumLimitsFactory)
    {
        //in case, there are no ska loaded, use the substrate of the target sample to load the SKA from science engine
        var scientificEngineSubstrateOid =
            result.CalculationParameters.InkCalibratedSubstrateParameters?.ScientificEngineSubstrateOid ?? Guid.Empty;

        // For an internal InkCalibrated standard the InkCalibratedSubstrateParameters are populated from the
        // scientific engine subsistrate. But in case of an external InkCalibrated standard,
        // the SKA was imported from XML (source-managed) and ScientificEngineSubstrateOid is null on export.
        // So a CQ client like QA would  send a ResultRepCq with a null ScientificEngineSubstrateOid which is not wanted
        // for an export coming from Produce
        // So fall back to the redundant info in the target sample substrate
        Guid? substrateOid = scientificEngineSubstrateOid != Guid.Empty
            ? scientificEngineSubstrateOid
            : result.TargetSample?.Substrate?.Oid;

        // The substrate oid computed above is handed to the calculation parameters, where it takes
        // precedence over the stored ScientificEngineSubstrateOid. Because substrateOid is only
        // null at that point when there is no target sample substrate, the stored value is otherwise
        // only used when this method is bypassed and ToCQCalculationParameters is called without a
        // substrate oid.
        var cqResult = new CQResult
        {
            Oid = result.Oid,
            Sequence = result.Sequence,
            ResultOidRep = result.ResultOidRep,
            ResultType = result.ResultType,
            Name = result.Name,
            Memo = result.Memo,
            FolderOid = result.FolderOid,
            IndustryOid = result.IndustryOid,
            SubIndustryOid = result.SubIndustryOid,
            ColorantSetOid = result.ColorantSetOid,
            LightBlob = result.LightBlob,
            StandardSampleOid = result.StandardSampleOid,
            StandardSample = result.StandardSample?.ToCQStandard(),
            TargetSampleOid = result.TargetSampleOid,
            TargetSample = result.TargetSample?.ToCQStandard(),
            PredictedSampleOid = result.PredictedSampleOid,
            PredictedSample = result.PredictedSample?.ToCQSample<CQSample>(),
            PhysicalSampleOid = result.PhysicalSampleOid,
            PhysicalSample = result.PhysicalSample?.ToCQSample<CQSample>(),
            LifecycleStatus = result.LifecycleStatus,
            CalculationParameters = result.CalculationParameters.ToCQCalculationParameters(result.GetResultType(),
                substrateOid),
            CombinatoricsParameters = result.CombinatoricsParameters.ToCQCombinatoricsParameters(sumLimitsFactory),
            FormulationParameters = result.FormulationParameters.ToCQFormulationParameters(),
            ExpertSystemParameters = result.ExpertSystemParameters.ToCQExpertSystemParameters()
        };
        // The whole Cq graph is built in this one initializer, so an unknown enum value deep in
        // any parameter blob throws out of ToCQResult and no partial result is returned. The four
        // parameter blobs are dereferenced without a null check, so the result must have them
        // loaded before it is mapped.
        return cqResult;
    }

    /// <summary>
    /// Builds one Cq leftover from a combinatorics leftover and maps each of its ingredients
    /// through ToCqInkLeftoverIngredient into a new list; Ingredients is enumerated directly, so it
    /// must not be null. ToCQCombinatoricsParameters calls this for every leftover.
    /// </summary>
    private static CQInkLeftover ToCqInkLeftover(this CombinatoricsParametersBlob.Leftover leftover)
    {
        // Arguments are positional, so their order has to match the CQInkLeftover constructor:
        // oid, amount, location, ingredients.
        return new CQInkLeftover(leftover.InkLeftoverOid,
            leftover.Amount,
            leftover.Location,
            leftover.Ingredients.Select(i => i.ToCqInkLeftoverIngredient()).ToList());
    }

    /// <summary>
    /// Maps one ingredient that belongs to a leftover, keeping both its own oid and the oid of the
    /// leftover it belongs to.
    /// </summary>
    private static CQInkLeftoverIngredient ToCqInkLeftoverIngredient(
        this CombinatoricsParametersBlob.LeftoverIngredient ingredient)
    {
        // Positional order is ingredient oid, leftovers oid, amount; swapping the two Guid
        // arguments would still compile, so keep this order.
        return new CQInkLeftoverIngredient(ingredient.IngredientOid, ingredient.LeftoversOid, ingredient.Amount);
    }

    /// <summary>
    /// Copies a constraint's bounds and value and converts its baseline enum; an unmapped baseline
    /// throws here and aborts the whole combinatorics export.
    /// </summary>
    private static CQConstraint ToCqConstraint(this CombinatoricsParametersBlob.Constraint constraint)
    {
        // LowerBound, UpperBound and Value are passed positionally in that order; the baseline
        // conversion is the only step that can fail.
        return new CQConstraint(constraint.ConstraintOid, constraint.IngredientOid, constraint.LowerBound,
            constraint.UpperBound, constraint.Value, constraint.RelativeConstraintBaseLine.ToCqRelativeConstraintBaseLine());
    }

    /// <summary>
    /// Maps the two known relative-constraint baselines to their Cq names; no other value is
    /// allowed through.
    /// </summary>
    private static CQRelativeConstraintBaseLine ToCqRelativeConstraintBaseLine(
        this RelativeConstraintBaseLine rcbl)
    {
        // Any baseline other than PASTE or FULLFORMULATION, for example a raw integer cast into
        // the enum, throws ArgumentOutOfRangeException instead of being passed along.
        return rcbl switch
        {
            RelativeConstraintBaseLine.PASTE => CQRelativeConstraintBaseLine.Paste,
            RelativeConstraintBaseLine.FULLFORMULATION => CQRelativeConstraintBaseLine.FullFormulation,
            _ => throw new ArgumentOutOfRangeException(nameof(rcbl), rcbl, null)
        };
    }

    /// <summary>
    /// Exports a recipe with its oid, name and only its last sequence result; the sum-limits
    /// factory is handed on to ToCQResult for that result's combinatorics.
    /// </summary>
    public static CQRecipe ToCQRecipe(this Recipe recipe,
        ISumLimitsFactory sumLimitsFactory)
    {
        // When LastSequenceResult is null, LastSequence stays null and ToCQResult is not called,
        // so a recipe with no result still exports.
        return new CQRecipe
        {
            Oid = recipe.Oid,
            LastSequence = recipe.LastSequenceResult?.ToCQResult(sumLimitsFactory),
            Name = recipe.Name
        };
    }


    /// <summary>
    /// Builds the Cq calculation parameters. Both optional arguments default to null: a null
    /// resultType gives a null last argument, and a null substrateOid keeps the stored
    /// ScientificEngineSubstrateOid. For example, with substrateOid X and a stored oid Y the record
    /// carries X, and with substrateOid null it carries Y.
    /// </summary>
    public static CQCalculationParameters ToCQCalculationParameters(this CalculationParameters parameters,
        RESULT_TYPE? resultType = null,
        Guid? substrateOid = default)
    {
        // Every argument is positional and many share a type (bool, int, double), so inserting or
        // reordering a line here compiles but shifts values into the wrong fields; match the
        // CQCalculationParameters constructor order exactly.
        return new CQCalculationParameters(parameters.Oid,
            parameters.Model,
            parameters.NumberOfRecipes,
            parameters.NoDigitsColorimetry,
            parameters.NoDigitsConcentration,
            parameters.NoDigitsThickness,
            parameters.HasOpticalContact,
            parameters.DeltaType.ToCQDELTA_TYPEEnum(),
            parameters.Limit,
            parameters.BorderLineLimit,
            parameters.K1,
            parameters.K2,
            parameters.K3,
            parameters.ShowMetamerism1,
            parameters.ShowMetamerism2,
            parameters.ShowMetamerism3,
            parameters.ShowFlopIndex,
            parameters.NoDigitsFormulation,
            parameters.ShowFormulationCost,
            parameters.ShowAbsoluteCost,
            parameters.DisableContrastOptimization,
            parameters.RenderCorrectionType.ToCQRenderCorrectionTypeEnum(),
            parameters.DefaultInstrumentCorrection,
            parameters.DefaultInstrumentOffset,
            parameters.ShowSolids,
            parameters.ShowIngredientCost,
            parameters.ShowIngredientConcentration,
            parameters.ShowIngredientBinderConc,
            parameters.MaxDeltaE,
            parameters.NoDigitsSpectra,
            parameters.Geometry,
            parameters.LimitsFromStandard,
            parameters.ThicknessFromStandard,
            parameters.OffsetsFromStandard,
            parameters.HideOffsetsFromResult,
            parameters.ShowProductCode,
            parameters.ShowIngredientCostAbsolute,
            parameters.ShowNormalizedAbsoluteCost,
            parameters.ShowIngredientCostNormalizedAbsolute,
            parameters.MaxMi1,
            parameters.MaxMi2,
            parameters.ContrastLowerLimit,
            parameters.ContrastUpperLimit,
            parameters.ShowFormulationInUnits,
            parameters.ShowFormulationWithoutUnits,
            parameters.ShowSpecialLchDeltaValues,
            parameters.CoatingTypeEnum.ToCQCoatingTypeEnum(),
            parameters.TargetContrast,
            parameters.Lights?.Select(l => new CQLight(l.Illuminant, l.Observer)).ToList() ??
            new List<CQLight>(),
            parameters.SubTemplates?.Select(st =>
                    new CQSubTemplate(st.TemplateOid, st.TemplateName, st.ColorantSetOid)).ToList() ??
            new List<CQSubTemplate>(),
            parameters.SortWeight is not null
                ? new CQSortWeight(
                    parameters.SortWeight.Mode.ToCQSortWeightModeEnum(),
                    parameters.SortWeight.DeltaE,
                    parameters.SortWeight.Contrast,
                    parameters.SortWeight.MetamerismIndex1,
                    parameters.SortWeight.MetamerismIndex2,
                    parameters.SortWeight.MetamerismIndex3,
                    parameters.SortWeight.Cost,
                    parameters.SortWeight.ExpertSystem)
                : null,
            parameters.LeftoverTemplate is not null
                ? new CQLeftoverTemplate(parameters.LeftoverTemplate.TemplateOid,
                    parameters.LeftoverTemplate.TemplateName, parameters.LeftoverTemplate.UseCurrentSettings)
                : null,
            parameters.SubstrateAbsorbencyParameters is not null
                ? new CQSubstrateAbsorbencyParameters(parameters.SubstrateAbsorbencyParameters.UseAbsorbency,
                    parameters.SubstrateAbsorbencyParameters.AbsorbencyDefinitionOid,
                    parameters.SubstrateAbsorbencyParameters.Factor)
                : null,
            parameters.FilterStandardStatus,
            parameters.StatusRelativeMode,
            parameters.DensityLambdaMaxRelativeMode,
            parameters.DensityDinRelativeMode,
            parameters.DensityIsoERelativeMode,
            parameters.DensityIsoTRelativeMode,
            parameters.InkCalibratedSubstrateParameters is not null
                ? new CqInkCalibratedSubstrateParameters(
                    substrateOid ?? parameters.InkCalibratedSubstrateParameters.ScientificEngineSubstrateOid,
                    parameters.InkCalibratedSubstrateParameters.Name,
                    parameters.InkCalibratedSubstrateParameters.Spectrum,
                    parameters.InkCalibratedSubstrateParameters.Illuminant.ToCQStdIlluminantEnum(),
                    parameters.InkCalibratedSubstrateParameters.Observer.ToCQStdObserverEnum(),
                    parameters.InkCalibratedSubstrateParameters.SpectrumFormatFirstValue,
                    parameters.InkCalibratedSubstrateParameters.SpectrumFormatStep,
                    parameters.InkCalibratedSubstrateParameters.SpecularGeometryType,
                    parameters.InkCalibratedSubstrateParameters.L,
                    parameters.InkCalibratedSubstrateParameters.A,
                    parameters.InkCalibratedSubstrateParameters.B,
                    parameters.InkCalibratedSubstrateParameters.C,
                    parameters.InkCalibratedSubstrateParameters.H,
                    parameters.InkCalibratedSubstrateParameters.FilterTypeId
                )
                : null,
            resultType?.ToCqResultType()
        );
    }

    #region TO DOMAIN ------------------------------------

    /// <summary>
    /// Rebuilds domain calculation parameters from the Cq record. Unlike the export, it takes no
    /// substrate override and no result type; the ink-calibrated substrate oid is copied exactly as
    /// received.
    /// </summary>
    public static CalculationParameters ToCalculationParameters(this CQCalculationParameters cq)
    {
        // Scalar values are set here in one initializer; the optional collections and nested
        // objects are filled in afterwards so that null Cq parts can be skipped one by one.
        var model = new CalculationParameters
        {
            Oid = cq.Oid,
            Model = cq.Model,
            NumberOfRecipes = cq.NumberOfRecipes,
            NoDigitsColorimetry = cq.NoDigitsColorimetry,
            NoDigitsConcentration = cq.NoDigitsConcentration,
            NoDigitsThickness = cq.NoDigitsThickness,
            HasOpticalContact = cq.HasOpticalContact,
            DeltaType = cq.DeltaType.ToDELTA_TYPEEnum(),
            Limit = cq.Limit,
            BorderLineLimit = cq.BorderLineLimit,
            K1 = cq.K1,
            K2 = cq.K2,
            K3 = cq.K3,
            ShowMetamerism1 = cq.ShowMetamerism1,
            ShowMetamerism2 = cq.ShowMetamerism2,
            ShowMetamerism3 = cq.ShowMetamerism3,
            ShowFlopIndex = cq.ShowFlopIndex,
            NoDigitsFormulation = cq.NoDigitsFormulation,
            ShowFormulationCost = cq.ShowFormulationCost,
            ShowAbsoluteCost = cq.ShowAbsoluteCost,
            DisableContrastOptimization = cq.DisableContrastOptimization,
            RenderCorrectionType = cq.RenderCorrectionType.ToRENDER_CORRECTION_TYPEEnum(),
            DefaultInstrumentCorrection = cq.DefaultInstrumentCorrection,
            DefaultInstrumentOffset = cq.DefaultInstrumentOffset,
            ShowSolids = cq.ShowSolids,
            ShowIngredientCost = cq.ShowIngredientCost,
            ShowIngredientConcentration = cq.ShowIngredientConcentration,
            ShowIngredientBinderConc = cq.ShowIngredientBinderConc,
            MaxDeltaE = cq.MaxDeltaE,
            NoDigitsSpectra = cq.NoDigitsSpectra,
            Geometry = cq.Geometry ?? string.Empty,
            LimitsFromStandard = cq.LimitsFromStandard,
            ThicknessFromStandard = cq.ThicknessFromStandard,
            OffsetsFromStandard = cq.OffsetsFromStandard,
            HideOffsetsFromResult = cq.HideOffsetsFromResult,
            ShowProductCode = cq.ShowProductCode,
            ShowIngredientCostAbsolute = cq.ShowIngredientCostAbsolute,
            ShowNormalizedAbsoluteCost = cq.ShowNormalizedAbsoluteCost,
            ShowIngredientCostNormalizedAbsolute = cq.ShowIngredientCostNormalizedAbsolute,
            MaxMi1 = cq.MaxMi1,
            MaxMi2 = cq.MaxMi2,
            ContrastLowerLimit = cq.ContrastLowerLimit,
            ContrastUpperLimit = cq.ContrastUpperLimit,
            ShowFormulationInUnits = cq.ShowFormulationInUnits,
            ShowFormulationWithoutUnits = cq.ShowFormulationWithoutUnits,
            ShowSpecialLchDeltaValues = cq.ShowSpecialLchDeltaValues,
            CoatingTypeEnum = cq.CoatingTypeEnum.ToCoatingTypeEnum(),
            TargetContrast = cq.TargetContrast,
            FilterStandardStatus = cq.FilterStandardStatus,
            StatusRelativeMode = cq.StatusRelativeMode,
            DensityLambdaMaxRelativeMode = cq.DensityLambdaMaxRelativeMode,
            DensityDinRelativeMode = cq.DensityDinRelativeMode,
            DensityIsoERelativeMode = cq.DensityIsoERelativeMode,
            DensityIsoTRelativeMode = cq.DensityIsoTRelativeMode
        };

        // A null Lights list on the Cq side skips this block, so the model keeps whatever list its
        // constructor gives it instead of being set to null.
        if (cq.Lights is not null)
        {
            // Lights are appended one by one, so the model's Lights collection must already exist
            // when the initializer above finishes.
            foreach (var light in cq.Lights)
            {
                // Each Cq light becomes a new domain Light holding just its illuminant and
                // observer; their order follows the Cq list.
                model.Lights.Add(new Light
                {
                    Illuminant = light.Illuminant,
                    Observer = light.Observer
                });
            }
        }

        // Same skip-on-null rule as the lights: a missing list leaves the model's own collection
        // as it is.
        if (cq.SubTemplates is not null)
        {
            // Sub-templates are appended in Cq order; nothing here checks for duplicate template
            // oids.
            foreach (var subTemplate in cq.SubTemplates)
            {
                // Copies template oid, name and colorant-set oid for each sub-template.
                model.SubTemplates.Add(new SubTemplate
                {
                    TemplateOid = subTemplate.TemplateOid,
                    TemplateName = subTemplate.TemplateName,
                    ColorantSetOid = subTemplate.ColorantSetOid
                });
            }
        }

        // SortWeight stays at the model's default when the Cq side sends none, matching the
        // export, which writes null when the domain value is null.
        if (cq.SortWeight is not null)
        {
            // The mode goes through ToSORT_WEIGHT_MODEEnum, which casts unknown values instead of
            // throwing, so an unfamiliar mode number survives the round trip.
            model.SortWeight = new SortWeight
            {
                Mode = cq.SortWeight.Mode.ToSORT_WEIGHT_MODEEnum(),
                DeltaE = cq.SortWeight.DeltaE,
                Contrast = cq.SortWeight.Contrast,
                MetamerismIndex1 = cq.SortWeight.MetamerismIndex1,
                MetamerismIndex2 = cq.SortWeight.MetamerismIndex2,
                MetamerismIndex3 = cq.SortWeight.MetamerismIndex3,
                Cost = cq.SortWeight.Cost,
                ExpertSystem = cq.SortWeight.ExpertSystem
            };
        }

        // The leftover template is only created when present; its three fields are copied
        // unchanged.
        if (cq.LeftoverTemplate is not null)
        {
            // UseCurrentSettings is copied as a plain flag, with no defaulting.
            model.LeftoverTemplate = new LeftoverTemplate
            {
                TemplateOid = cq.LeftoverTemplate.TemplateOid,
                TemplateName = cq.LeftoverTemplate.TemplateName,
                UseCurrentSettings = cq.LeftoverTemplate.UseCurrentSettings
            };
        }

        // Absorbency settings are only created when the Cq record has them, mirroring the null
        // branch on export.
        if (cq.SubstrateAbsorbencyParameters is not null)
        {
            // Factor and AbsorbencyDefinitionOid are copied as they are; no range check is made on
            // Factor.
            model.SubstrateAbsorbencyParameters = new SubstrateAbsorbencyParameters
            {
                UseAbsorbency = cq.SubstrateAbsorbencyParameters.UseAbsorbency,
                AbsorbencyDefinitionOid = cq.SubstrateAbsorbencyParameters.AbsorbencyDefinitionOid,
                Factor = cq.SubstrateAbsorbencyParameters.Factor
            };
        }

        // On import there is no fallback to a target-sample substrate: the oid is taken exactly as
        // sent, including Guid.Empty or null.
        if (cq.InkCalibratedSubstrateParameters is not null)
        {
            // Illuminant and observer are converted with the standard enum mappers; every other
            // field is copied directly.
            model.InkCalibratedSubstrateParameters = new InkCalibratedSubstrateParameters
            {
                ScientificEngineSubstrateOid = cq.InkCalibratedSubstrateParameters.ScientificEngineSubstrateOid,
                Name = cq.InkCalibratedSubstrateParameters.Name,
                Spectrum = cq.InkCalibratedSubstrateParameters.Spectrum,
                Illuminant = cq.InkCalibratedSubstrateParameters.Illuminant.ToStdIlluminantEnum(),
                Observer = cq.InkCalibratedSubstrateParameters.Observer.ToStdObserverEnum(),
                SpectrumFormatFirstValue = cq.InkCalibratedSubstrateParameters.SpectrumFormatFirstValue,
                SpectrumFormatStep = cq.InkCalibratedSubstrateParameters.SpectrumFormatStep,
                SpecularGeometryType = cq.InkCalibratedSubstrateParameters.SpectralGeometryType,
                L = cq.InkCalibratedSubstrateParameters.L,
                A = cq.InkCalibratedSubstrateParameters.A,
                B = cq.InkCalibratedSubstrateParameters.B,
                C = cq.InkCalibratedSubstrateParameters.C,
                H = cq.InkCalibratedSubstrateParameters.H,
                FilterTypeId = cq.InkCalibratedSubstrateParameters.FilterTypeId
            };
        }

        // The model is returned with only the parts the Cq record supplied; parts that were
        // skipped keep the defaults from the CalculationParameters constructor.
        return model;
    }


    /// <summary>
    /// Exports combinatorics. Ingredients, Constraints and Leftovers are enumerated without a null
    /// check, so they must be set; AttachedIngredients and IngredientGroups fall back to empty
    /// lists. Sum limits come from the SumLimit(sumLimitsFactory) call rather than a stored
    /// property, and ToCQSumLimits turns a null from it into null.
    /// </summary>
    public static CQCombinatoricsParameters ToCQCombinatoricsParameters(this CombinatoricsParametersBlob.CombinatoricsParameters parameters,
        ISumLimitsFactory sumLimitsFactory)
    {
        // This argument list is positional as well; the seven Order values are all of the same
        // kind, so their order must match the CQCombinatoricsParameters constructor.
        return new CQCombinatoricsParameters(parameters.Oid,
            parameters.OrderBinder,
            parameters.OrderAdditive,
            parameters.OrderLeftover,
            parameters.OrderEffect,
            parameters.OrderBlackWhite,
            parameters.OrderColorant,
            parameters.OrderSolvent,
            parameters.ManuallyChanged,
            parameters.Ingredients.Select(i => i.ToCQIngredient()).ToList(),
            parameters.AttachedIngredients?.Select(a => a.ToCQAttachedIngredient()).ToList() ?? new(),
            parameters.IngredientGroups?.Select(g => g.ToCQIngredientGroup()).ToList() ?? new(),
            parameters.SumLimit(sumLimitsFactory).ToCQSumLimits(),
            parameters.IngredientCombiListData?.ToCQIngredientCombiListData(),
            parameters.Constraints.Select(c => c.ToCqConstraint()).ToList(),
            parameters.Leftovers.Select(l => l.ToCqInkLeftover()).ToList());
    }

    /// <summary>
    /// Rebuilds combinatorics from Cq data. Child items are created through the injected factories
    /// and added through the model's Add methods, never by writing lists directly. Groups are added
    /// first, then ingredients, then attached ingredients, so each Add sees what came before.
    /// </summary>
    public static CombinatoricsParametersBlob.CombinatoricsParameters ToCombinatoricsParameters(this CQCombinatoricsParameters cq,
        ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory,
        ICombiParamIngredientFactory combiParamIngredientFactory,
        ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory,
        ISumLimitsFactory sumLimitsFactory,
        IIngredientCombiListDataFactory ingredientCombiListDataFactory)
    {
        // Only the scalar order settings and the ManuallyChanged flag are set in the initializer;
        // everything else is optional and added below.
        var model = new CombinatoricsParametersBlob.CombinatoricsParameters
        {
            Oid = cq.Oid,
            OrderBinder = cq.OrderBinder,
            OrderAdditive = cq.OrderAdditive,
            OrderLeftover = cq.OrderLeftover,
            OrderEffect = cq.OrderEffect,
            OrderBlackWhite = cq.OrderBlackWhite,
            OrderColorant = cq.OrderColorant,
            OrderSolvent = cq.OrderSolvent,
            ManuallyChanged = cq.ManuallyChanged
        };
        // Ingredient groups are added before ingredients; keep this order if the blocks are
        // rearranged.
        if (cq.IngredientGroups != null)
        {
            // Each group is created by the group factory from its numeric id and name, then added
            // to the model.
            foreach (var ingredientGroup in cq.IngredientGroups) model.AddIngredientGroup(ingredientGroup.ToIngredientGroup(combiParamIngredientGroupFactory));
        }

        // A null ingredient list skips this block; an empty list adds nothing. Either way the
        // model keeps its own collection.
        if (cq.Ingredients != null)
        {
            // Each Cq ingredient is turned into a domain ingredient by the factory, which receives
            // every field by name.
            foreach (var ingredient in cq.Ingredients) model.AddIngredient(ingredient.ToIngredient(combiParamIngredientFactory));
        }

        // Attached ingredients come after the ingredients they refer to through
        // ParentIngredientOid.
        if (cq.AttachedIngredients != null)
        {
            // Same pattern: factory creation, then the model's AddAttachedIngredient.
            foreach (var attachedIngredient in cq.AttachedIngredients) model.AddAttachedIngredient(attachedIngredient.ToAttachedIngredient(combiParamAttachedIngredientFactory));
        }

        // When the Cq side has no sum limits, the model's SumLimits keeps its default instead of
        // being set to null.
        if (cq.SumLimits != null)
        {
            // Conversion goes through the sum-limits factory, which converts both limit-count
            // enums and the unit enum back to their domain types.
            model.SumLimits = cq.SumLimits.ToSumLimits(sumLimitsFactory);
        }

        // Combi-list data is optional and only created when sent.
        if (cq.IngredientCombiListData != null)
        {
            // Only ExcludeListOid is carried in this data, and it goes to the factory.
            model.IngredientCombiListData = cq.IngredientCombiListData.ToIngredientCombiListData(ingredientCombiListDataFactory);
        }

        // The model is returned with whatever children the Cq record supplied.
        return model;
    }

    /// <summary>
    /// Asks the group factory for a group, casting the Cq numeric group id to
    /// IngredientGroupTypeEnum.
    /// </summary>
    private static CombinatoricsParametersBlob.IngredientGroup ToIngredientGroup(this CQIngredientGroup cq, ICombiParamIngredientGroupFactory combiParamIngredientGroupFactory)
    {
        // The cast is unchecked, so an id with no named enum member reaches the factory as that
        // bare number; any checking is up to the factory.
        return combiParamIngredientGroupFactory.Create((IngredientGroupType.IngredientGroupTypeEnum)cq.IngredientGroupId, cq.Name);
    }

    /// <summary>
    /// Named arguments let this call stay correct even if the factory's parameter order changes.
    /// Two nullable Cq values get defaults: InStockAmount null becomes 0 and
    /// FixFormulationConcentration null becomes false. Colour group and ingredient type go through
    /// their enum converters.
    /// </summary>
    private static CombinatoricsParametersBlob.Ingredient ToIngredient(this CQIngredient cq, ICombiParamIngredientFactory combiParamIngredientFactory) =>
        combiParamIngredientFactory.Create(
            ingredientGroupId: cq.IngredientGroupId,
            ingredientOid: cq.IngredientOid,
            ingredientType: cq.IngredientType.ToIngredientTypeEnum(),
            ingredientName: cq.Name,
            ingredientColorGroup: cq.ColorGroup.ToColorGroup(),
            colorPreview: cq.DisplayColorOverWhiteBlack,
            price: cq.Price,
            inCalculation: cq.InCalculation,
            mandatory: cq.Mandatory,
            lowConcLimit: cq.LowConcLimit,
            upperConcLimit: cq.UpperConcLimit,
            pot1: cq.Pot1,
            pot2: cq.Pot2,
            pot3: cq.Pot3,
            fix: cq.Fix,
            fixConc: cq.FixConc,
            inStockAmount: cq.InStockAmount ?? 0,
            pasteConcentration: cq.PasteConcentration,
            formulationConcentration: cq.FormulationConcentration,
            density: cq.Density,
            heavyInkAmount: cq.HeavyInkAmount,
            pasteInkAmount: cq.PasteInkAmount,
            sequence: cq.Sequence,
            prInkAmount: cq.PrInkAmount,
            useLeftoverAsColorant: cq.UseLeftoverAsColorant,
            fixFormulationConcentration: cq.FixFormulationConcentration ?? false);

    /// <summary>
    /// Builds a domain attached ingredient with the factory, linking it to its parent by
    /// ParentIngredientOid; Ratio and ParentPercentage are copied unchanged.
    /// </summary>
    private static CombinatoricsParametersBlob.AttachedIngredient ToAttachedIngredient(this CQAttachedIngredient cq, ICombiParamAttachedIngredientFactory combiParamAttachedIngredientFactory) =>
        combiParamAttachedIngredientFactory.Create(
            ingredientOid: cq.IngredientOid,
            parentIngredientOid: cq.ParentIngredientOid,
            ingredientType: cq.IngredientType.ToIngredientTypeEnum(),
            name: cq.Name,
            colorGroup: cq.ColorGroup.ToColorGroup(),
            displayColor: cq.DisplayColor,
            ratio: cq.Ratio,
            parentPercentage: cq.ParentPercentage);

    /// <summary>
    /// Both limit counts and MinMaxUnit are converted back to the domain enums.
    /// </summary>
    private static CombinatoricsParametersBlob.SumLimits ToSumLimits(this CQSumLimits cq, ISumLimitsFactory sumLimitsFactory) =>
        sumLimitsFactory.Create(
            binderFix: cq.BinderFix,
            binderLower: cq.BinderLower,
            binderUpper: cq.BinderUpper,
            colorantsFix: cq.ColorantsFix,
            colorantsLower: cq.ColorantsLower,
            colorantsUpper: cq.ColorantsUpper,
            numberOfBinderLimits: cq.NumberOfBinderLimits.ToPIGMENT_OPTIMIZATION_MODE(),
            numberOfColorantLimits: cq.NumberOfColorantLimits.ToPIGMENT_OPTIMIZATION_MODE(),
            enforceConstraintsInCorrection: cq.EnforceConstraintsInCorrection,
            minMaxUnit: cq.MinMaxUnit.ToMIN_MAX_UNIT(),
            minMaxBaseAmount: cq.MinMaxBaseAmount);

    /// <summary>
    /// Creates the combi-list data from the exclude-list oid alone.
    /// </summary>
    private static CombinatoricsParametersBlob.IngredientCombiListData ToIngredientCombiListData(this CQIngredientCombiListData cq, IIngredientCombiListDataFactory ingredientCombiListDataFactory)
    {
        // The factory decides how the domain object is built; this method only forwards the oid.
        return ingredientCombiListDataFactory.Create(cq.ExcludeListOid);
    }

    /// <summary>
    /// Exports one ingredient with named record arguments. InStockAmount is passed as it is, so an
    /// ingredient imported with a null stock amount comes back as 0, not null, because ToIngredient
    /// replaced the null with 0.
    /// </summary>
    private static CQIngredient ToCQIngredient(this CombinatoricsParametersBlob.Ingredient ingredient) =>
        new(IngredientOid: ingredient.IngredientOid,
            IngredientType: ingredient.IngredientType.ToCQIngredientTypeEnum(),
            IngredientGroupId: ingredient.IngredientGroupId,
            Name: ingredient.Name,
            ColorGroup: ingredient.ColorGroup.ToPriteVioGroupEnum(),
            DisplayColorOverWhiteBlack: ingredient.DisplayColorOverWhiteBlack,
            Price: ingredient.Price,
            InCalculation: ingredient.InCalculation,
            Mandatory: ingredient.Mandatory,
            LowConcLimit: ingredient.LowConcLimit,
            UpperConcLimit: ingredient.UpperConcLimit,
            Pot1: ingredient.Pot1,
            Pot2: ingredient.Pot2,
            Pot3: ingredient.Pot3,
            Fix: ingredient.Fix,
            FixConc: ingredient.FixConc,
            InStockAmount: ingredient.InStockAmount,
            PasteConcentration: ingredient.PasteConcentration,
            FormulationConcentration: ingredient.FormulationConcentration,
            Density: ingredient.Density,
            HeavyInkAmount: ingredient.HeavyInkAmount,
            PasteInkAmount: ingredient.PasteInkAmount,
            Sequence: ingredient.Sequence,
            PrInkAmount: ingredient.PrInkAmount,
            UseLeftoverAsColorant: ingredient.UseLeftoverAsColorant,
            FixFormulationConcentration: ingredient.FixFormulationConcentration);

    /// <summary>
    /// Exports an attached ingredient with the same converters as regular ingredients for type and
    /// colour group.
    /// </summary>
    private static CQAttachedIngredient ToCQAttachedIngredient(this CombinatoricsParametersBlob.AttachedIngredient attached) =>
        new(IngredientOid: attached.IngredientOid,
            ParentIngredientOid: attached.ParentIngredientOid,
            IngredientType: attached.IngredientType.ToCQIngredientTypeEnum(),
            Name: attached.Name,
            ColorGroup: attached.ColorGroup.ToPriteVioGroupEnum(),
            DisplayColor: attached.DisplayColor,
            Ratio: attached.Ratio,
            ParentPercentage: attached.ParentPercentage);

    /// <summary>
    /// The group id is passed as it is here, while import casts it to IngredientGroupTypeEnum, so
    /// both sides carry the same numeric value.
    /// </summary>
    private static CQIngredientGroup ToCQIngredientGroup(this CombinatoricsParametersBlob.IngredientGroup group) =>
        new(IngredientGroupId: group.IngredientGroupId, Name: group.Name);

    /// <summary>
    /// Returns null for a null input so that ToCQCombinatoricsParameters can pass the SumLimit
    /// result straight through.
    /// </summary>
    private static CQSumLimits? ToCQSumLimits(this CombinatoricsParametersBlob.SumLimits? sumLimits)
    {
        // A null short-circuits before any enum conversion, so a missing sum-limits object never
        // throws.
        if (sumLimits == null) return null;

        // Positional arguments: binder fix/lower/upper, colorant fix/lower/upper, binder and
        // colorant limit modes, enforcement flag, unit, base amount.
        return new CQSumLimits
        (
            sumLimits.BinderFix,
            sumLimits.BinderLower,
            sumLimits.BinderUpper,
            sumLimits.ColorantsFix,
            sumLimits.ColorantsLower,
            sumLimits.ColorantsUpper,
            sumLimits.NumberOfBinderLimits.ToCQPigmentOptimizationModeEnum(),
            sumLimits.NumberOfColorantLimits.ToCQPigmentOptimizationModeEnum(),
            sumLimits.EnforceConstraintsInCorrection,
            sumLimits.MinMaxUnit.ToCQMinMaxUnitEnum(),
            sumLimits.MinMaxBaseAmount);
    }

    /// <summary>
    /// Maps the three pigment optimization modes one to one; any other value throws.
    /// </summary>
    private static CQPigmentOptimizationModeEnum ToCQPigmentOptimizationModeEnum(
        this PIGMENT_OPTIMIZATION_MODE mode) =>
        mode switch
        {
            PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS => CQPigmentOptimizationModeEnum.OPTIMIZATION_WITHIN_LIMITS,
            PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION => CQPigmentOptimizationModeEnum.OPTIMIZATION,
            PIGMENT_OPTIMIZATION_MODE.FIXED => CQPigmentOptimizationModeEnum.FIXED,
            _ => throw new ArgumentOutOfRangeException(nameof(mode), mode, null)
        };

    /// <summary>
    /// Inverse of the mapping above; used by ToSumLimits for both limit-count fields.
    /// </summary>
    private static PIGMENT_OPTIMIZATION_MODE ToPIGMENT_OPTIMIZATION_MODE(
        this CQPigmentOptimizationModeEnum cqMode) =>
        cqMode switch
        {
            CQPigmentOptimizationModeEnum.OPTIMIZATION_WITHIN_LIMITS => PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION_WITHIN_LIMITS,
            CQPigmentOptimizationModeEnum.OPTIMIZATION => PIGMENT_OPTIMIZATION_MODE.OPTIMIZATION,
            CQPigmentOptimizationModeEnum.FIXED => PIGMENT_OPTIMIZATION_MODE.FIXED,
            _ => throw new ArgumentOutOfRangeException(nameof(cqMode), cqMode, null)
        };

    /// <summary>
    /// Maps the five min/max units; an unlisted value throws and fails the sum-limits export.
    /// </summary>
    private static CQMinMaxUnitEnum ToCQMinMaxUnitEnum(this MIN_MAX_UNIT unit) =>
        unit switch
        {
            MIN_MAX_UNIT.NONE => CQMinMaxUnitEnum.None,
            MIN_MAX_UNIT.PARTS => CQMinMaxUnitEnum.Parts,
            MIN_MAX_UNIT.GRAMS => CQMinMaxUnitEnum.Grams,
            MIN_MAX_UNIT.PERCENTAGE => CQMinMaxUnitEnum.Percentage,
            MIN_MAX_UNIT.COST => CQMinMaxUnitEnum.Cost,
            _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, null)
        };

    /// <summary>
    /// Inverse unit mapping used on import; any value outside the five listed ones throws.
    /// </summary>
    private static MIN_MAX_UNIT ToMIN_MAX_UNIT(this CQMinMaxUnitEnum unit) =>
        unit switch
        {
            CQMinMaxUnitEnum.None => MIN_MAX_UNIT.NONE,
            CQMinMaxUnitEnum.Parts => MIN_MAX_UNIT.PARTS,
            CQMinMaxUnitEnum.Grams => MIN_MAX_UNIT.GRAMS,
            CQMinMaxUnitEnum.Percentage => MIN_MAX_UNIT.PERCENTAGE,
            CQMinMaxUnitEnum.Cost => MIN_MAX_UNIT.COST,
            _ => throw new ArgumentOutOfRangeException(nameof(unit), unit, null)
        };

    /// <summary>
    /// Null input gives null output; otherwise only ExcludeListOid is carried across.
    /// </summary>
    private static CQIngredientCombiListData? ToCQIngredientCombiListData(
        this CombinatoricsParametersBlob.IngredientCombiListData? data) =>
        data == null ? null : new CQIngredientCombiListData(data.ExcludeListOid);

    /// <summary>
    /// Exports expert-system parameters. Each null list becomes an empty list through the
    /// collection expression, but Exposed is converted without a null check, so it must be set.
    /// </summary>
    public static CQExpertSystemParameters ToCQExpertSystemParameters(
        this ExpertSystemParametersBlob.ExpertSystemParameters parameters) =>
        new(
            parameters.Oid,
            parameters.ExpertSysParameters?.Select(p => p.ToCqExpertSystemParameter()).ToList() ?? [],
            parameters.ExpertApplications?.Select(a => a.ToCqExpertApplication()).ToList() ?? [],
            parameters.Flags?.Select(f => f.ToCqFlags()).ToList() ?? [],
            parameters.Exposed.ToCqExposed());

    /// <summary>
    /// Rebuilds expert-system parameters; each optional Cq part is skipped when null, leaving the
    /// model's defaults in place.
    /// </summary>
    public static ExpertSystemParametersBlob.ExpertSystemParameters ToExpertSystemParameters(
        this CQExpertSystemParameters cq)
    {
        // Only the oid is set up front; lists and Exposed follow.
        var model = new ExpertSystemParametersBlob.ExpertSystemParameters
        {
            Oid = cq.Oid
        };

        // Parameters are appended to the model's existing list, so that list must already exist
        // after construction.
        if (cq.ExpertSysParameters is not null)
        {
            // Items are added in the order the Cq list gives them.
            foreach (var parameter in cq.ExpertSysParameters)
            {
                // Each item is converted with ToExpertSystemParameter, which can throw on an
                // unknown limit kind.
                model.ExpertSysParameters.Add(parameter.ToExpertSystemParameter());
            }
        }

        // Applications follow the same skip-on-null and append pattern.
        if (cq.ExpertApplications is not null)
        {
            // Applications are added in Cq order with no duplicate check.
            foreach (var application in cq.ExpertApplications)
            {
                // Each Cq application becomes a new domain application with its five fields
                // copied.
                model.ExpertApplications.Add(application.ToExpertApplication());
            }
        }

        // Flags are handled the same way as the two lists above.
        if (cq.Flags is not null)
        {
            // Flags are appended in Cq order.
            foreach (var flag in cq.Flags)
            {
                // Each flag carries only its SwitchedOn value.
                model.Flags.Add(flag.ToFlags());
            }
        }

        // Unlike export, import allows a missing Exposed and keeps the model's default in that
        // case.
        if (cq.Exposed is not null)
        {
            // Exposed is rebuilt field by field.
            model.Exposed = cq.Exposed.ToExposed();
        }

        // Returned with only the parts that were present in the Cq record.
        return model;
    }

    /// <summary>
    /// Copies a Cq expert parameter into a new domain one; only LimitKind needs conversion, and it
    /// throws on values other than Range, Fix and FixRange.
    /// </summary>
    private static ExpertSystemParametersBlob.ExpertSystemParameter ToExpertSystemParameter(
        this CQExpertSystemParameter cq) =>
        new()
        {
            ExpertKeyOid = cq.ExpertKeyOid,
            ExpertKey = cq.ExpertKey,
            LimitKind = cq.LimitKind.ToEXPERT_LIMITKIND(),
            DefaultValue = cq.DefaultValue,
            Memo = cq.Memo,
            ExpertOptionOid = cq.ExpertOptionOid,
            ExpertGroupOid = cq.ExpertGroupOid,
            ApplicationOid = cq.ApplicationOid
        };

    /// <summary>
    /// Export counterpart: positional arguments in the order key oid, key, limit kind, default
    /// value, memo, option oid, group oid, application oid.
    /// </summary>
    private static CQExpertSystemParameter ToCqExpertSystemParameter(
        this ExpertSystemParametersBlob.ExpertSystemParameter parameter) =>
        new(
            parameter.ExpertKeyOid,
            parameter.ExpertKey,
            parameter.LimitKind.ToCqExpertLimitKindEnum(),
            parameter.DefaultValue,
            parameter.Memo,
            parameter.ExpertOptionOid,
            parameter.ExpertGroupOid,
            parameter.ApplicationOid);

    /// <summary>
    /// Copies the five application fields into a new domain object; no field is converted.
    /// </summary>
    private static ExpertSystemParametersBlob.ExpertApplication ToExpertApplication(
        this CQExpertApplication cq) =>
        new()
        {
            ApplicationOid = cq.ApplicationOid,
            Name = cq.Name,
            TreatAs = cq.TreatAs,
            DefaultApplication = cq.DefaultApplication,
            KeepBadIngredientsOrDefault = cq.KeepBadIngredientsOrDefault
        };

    /// <summary>
    /// Positional export of the same five fields in the same order as the import initializer.
    /// </summary>
    private static CQExpertApplication ToCqExpertApplication(
        this ExpertSystemParametersBlob.ExpertApplication application) =>
        new(
            application.ApplicationOid,
            application.Name,
            application.TreatAs,
            application.DefaultApplication,
            application.KeepBadIngredientsOrDefault);

    /// <summary>
    /// A flag is just its SwitchedOn value.
    /// </summary>
    private static ExpertSystemParametersBlob.Flags ToFlags(this CQFlags cq) =>
        new()
        {
            SwitchedOn = cq.SwitchedOn
        };

    /// <summary>
    /// Export counterpart carrying the single SwitchedOn value.
    /// </summary>
    private static CQFlags ToCqFlags(this ExpertSystemParametersBlob.Flags flags) =>
        new(flags.SwitchedOn);

    /// <summary>
    /// Copies the oid and both colorant-set oid and alias pairs into a new domain Exposed.
    /// </summary>
    private static ExpertSystemParametersBlob.Exposed ToExposed(this CQExposed cq)
    {
        // The field pairs ending in 1 and 2 are copied as they are; nothing is swapped or
        // defaulted.
        ExpertSystemParametersBlob.Exposed model = new()
        {
            Oid = cq.Oid,
            ColorantSetOid1 = cq.ColorantSetOid1,
            ColorantSetOid2 = cq.ColorantSetOid2,
            ColorantSetAlias1 = cq.ColorantSetAlias1,
            ColorantSetAlias2 = cq.ColorantSetAlias2
        };

        // Returned with all five fields set from the Cq record.
        return model;
    }

    /// <summary>
    /// Dereferences exposed directly; ToCQExpertSystemParameters passes in the model's Exposed
    /// without checking it.
    /// </summary>
    private static CQExposed ToCqExposed(this ExpertSystemParametersBlob.Exposed exposed)
    {
        // Positional order: oid, colorant set 1 and 2 oids, then aliases 1 and 2.
        return new CQExposed(
            exposed.Oid,
            exposed.ColorantSetOid1,
            exposed.ColorantSetOid2,
            exposed.ColorantSetAlias1,
            exposed.ColorantSetAlias2);
    }

    /// <summary>
    /// Maps the three Cq limit kinds to the domain enum; any other value throws.
    /// </summary>
    private static EXPERT_LIMITKIND ToEXPERT_LIMITKIND(this CQExpertLimitKindEnum value)
    {
        // The switch lists only Range, Fix and FixRange; nothing falls through silently.
        return value switch
        {
            CQExpertLimitKindEnum.Range => EXPERT_LIMITKIND.RANGE,
            CQExpertLimitKindEnum.Fix => EXPERT_LIMITKIND.FIX,
            CQExpertLimitKindEnum.FixRange => EXPERT_LIMITKIND.FIXRANGE,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }

    /// <summary>
    /// Reverse of the mapping above, used when expert parameters are exported.
    /// </summary>
    private static CQExpertLimitKindEnum ToCqExpertLimitKindEnum(this EXPERT_LIMITKIND value)
    {
        // Same three cases; any other value throws.
        return value switch
        {
            EXPERT_LIMITKIND.RANGE => CQExpertLimitKindEnum.Range,
            EXPERT_LIMITKIND.FIX => CQExpertLimitKindEnum.Fix,
            EXPERT_LIMITKIND.FIXRANGE => CQExpertLimitKindEnum.FixRange,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }


    /// <summary>
    /// Maps the five render correction types to Cq; used by ToCQCalculationParameters.
    /// </summary>
    private static CQRenderCorrectionTypeEnum ToCQRenderCorrectionTypeEnum(
        this RENDER_CORRECTION_TYPE renderCorrectionType)
    {
        // The two calibrated SKA variants map to their matching Cq names; any value beyond the
        // five listed throws.
        return renderCorrectionType switch
        {
            RENDER_CORRECTION_TYPE.NONE => CQRenderCorrectionTypeEnum.NONE,
            RENDER_CORRECTION_TYPE.COMPUTATIONAL => CQRenderCorrectionTypeEnum.Computational,
            RENDER_CORRECTION_TYPE.PHYSICAL => CQRenderCorrectionTypeEnum.Physical,
            RENDER_CORRECTION_TYPE.CALIBRATED_SKA_SCIENCE_ENGINE_NOT_CENTERED => CQRenderCorrectionTypeEnum
                .CalibratedSkaScienceEngineNotCentered,
            RENDER_CORRECTION_TYPE.CALIBRATED_SKA_SCIENCE_ENGINE_CENTERED_TO_TARGET => CQRenderCorrectionTypeEnum
                .CalibratedSkaScienceEngineCenteredToTarget,
            _ => throw new ArgumentOutOfRangeException(nameof(renderCorrectionType), renderCorrectionType, null)
        };
    }

    /// <summary>
    /// Inverse mapping used by ToCalculationParameters.
    /// </summary>
    private static RENDER_CORRECTION_TYPE ToRENDER_CORRECTION_TYPEEnum(
        this CQRenderCorrectionTypeEnum value)
    {
        // Same five cases in reverse; anything else throws.
        return value switch
        {
            CQRenderCorrectionTypeEnum.NONE => RENDER_CORRECTION_TYPE.NONE,
            CQRenderCorrectionTypeEnum.Computational => RENDER_CORRECTION_TYPE.COMPUTATIONAL,
            CQRenderCorrectionTypeEnum.Physical => RENDER_CORRECTION_TYPE.PHYSICAL,
            CQRenderCorrectionTypeEnum.CalibratedSkaScienceEngineNotCentered =>
                RENDER_CORRECTION_TYPE.CALIBRATED_SKA_SCIENCE_ENGINE_NOT_CENTERED,
            CQRenderCorrectionTypeEnum.CalibratedSkaScienceEngineCenteredToTarget =>
                RENDER_CORRECTION_TYPE.CALIBRATED_SKA_SCIENCE_ENGINE_CENTERED_TO_TARGET,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };
    }

    /// <summary>
    /// Maps the three coating types to Cq.
    /// </summary>
    private static CQCoatingTypeEnum ToCQCoatingTypeEnum(this CoatingTypeEnum coatingType)
    {
        // Any coating value outside THIN, BALANCED and THICK throws.
        CQCoatingTypeEnum cqCoatingType = coatingType switch
        {
            CoatingTypeEnum.THIN => CQCoatingTypeEnum.Thin,
            CoatingTypeEnum.BALANCED => CQCoatingTypeEnum.Balanced,
            CoatingTypeEnum.THICK => CQCoatingTypeEnum.Thick,
            _ => throw new ArgumentOutOfRangeException(nameof(coatingType), coatingType, null)
        };

        // Returned from a local variable; the mapping is done entirely by the switch.
        return cqCoatingType;
    }

    /// <summary>
    /// Public so other mappers can convert a Cq coating type; any unknown value throws.
    /// </summary>
    public static CoatingTypeEnum ToCoatingTypeEnum(this CQCoatingTypeEnum value)
    {
        // Three cases, the mirror image of ToCQCoatingTypeEnum.
        CoatingTypeEnum coatingType = value switch
        {
            CQCoatingTypeEnum.Thin => CoatingTypeEnum.THIN,
            CQCoatingTypeEnum.Balanced => CoatingTypeEnum.BALANCED,
            CQCoatingTypeEnum.Thick => CoatingTypeEnum.THICK,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };

        // Same single-switch pattern as the export side.
        return coatingType;
    }

    /// <summary>
    /// Unlike the other enum mappers, this one does not throw on unknown input.
    /// </summary>
    private static CQSortWeightModeEnum ToCQSortWeightModeEnum(this SORT_WEIGHT_MODE sortWeightMode)
    {
        // Unlisted modes are cast by their number, so for example a mode with value 7 becomes
        // CQSortWeightModeEnum 7 rather than raising an exception.
        CQSortWeightModeEnum cqSortWeightModeEnum = sortWeightMode switch
        {
            SORT_WEIGHT_MODE.DISABLED => CQSortWeightModeEnum.Disabled,
            SORT_WEIGHT_MODE.LINEAR => CQSortWeightModeEnum.Linear,
            SORT_WEIGHT_MODE.BELL => CQSortWeightModeEnum.Bell,
            _ => (CQSortWeightModeEnum)sortWeightMode
        };

        // Returned unchanged from the switch.
        return cqSortWeightModeEnum;
    }

    /// <summary>
    /// Inverse of the sort-weight mapping, with the same numeric pass-through for unlisted values.
    /// </summary>
    private static SORT_WEIGHT_MODE ToSORT_WEIGHT_MODEEnum(this CQSortWeightModeEnum value)
    {
        // Named modes map by name; any other value is cast across by its number.
        SORT_WEIGHT_MODE sortWeightModeEnum = value switch
        {
            CQSortWeightModeEnum.Disabled => SORT_WEIGHT_MODE.DISABLED,
            CQSortWeightModeEnum.Linear => SORT_WEIGHT_MODE.LINEAR,
            CQSortWeightModeEnum.Bell => SORT_WEIGHT_MODE.BELL,
            _ => (SORT_WEIGHT_MODE)value,
        };

        // Returned unchanged from the switch.
        return sortWeightModeEnum;
    }

    /// <summary>
    /// Maps the seven Cq formulation types to the domain enum; ToUnits calls it before storing the
    /// result as an int.
    /// </summary>
    public static FORMULATION_TYPE ToFORMULATION_TYPEEnum(this CQFORMULATION_TYPEEnum cqType) =>
        cqType switch
        {
            CQFORMULATION_TYPEEnum.DIGITAL => FORMULATION_TYPE.DIGITAL,
            CQFORMULATION_TYPEEnum.DIGITAL_AND_GRAMS => FORMULATION_TYPE.DIGITAL_AND_GRAMS,
            CQFORMULATION_TYPEEnum.DIGITAL_AND_PERCENTAGE => FORMULATION_TYPE.DIGITAL_AND_PERCENTAGE,
            CQFORMULATION_TYPEEnum.GRAMS_ONLY => FORMULATION_TYPE.GRAMS_ONLY,
            CQFORMULATION_TYPEEnum.GRAMS_AND_PERCENTAGE => FORMULATION_TYPE.GRAMS_AND_PERCENTAGE,
            CQFORMULATION_TYPEEnum.PERCENTAGE_ONLY => FORMULATION_TYPE.PERCENTAGE_ONLY,
            CQFORMULATION_TYPEEnum.STANDARD => FORMULATION_TYPE.STANDARD,
            _ => throw new ArgumentOutOfRangeException(nameof(cqType), cqType, null)
        };

    /// <summary>
    /// Maps fourteen viscosity units one to one by matching member names. MPa_1_5_S and mPa_1_5_S
    /// differ only in letter case and are separate members, so both lines are needed.
    /// </summary>
    public static VISCOSITY_UNIT ToVISCOSITY_UNIT(this CQVISCOSITY_UNITEnum cqUnit) =>
        cqUnit switch
        {
            CQVISCOSITY_UNITEnum.AU_at_70F_g_1_faz => VISCOSITY_UNIT.AU_at_70F_g_1_faz,
            CQVISCOSITY_UNITEnum.AU_at_70F_g_0_66_faz => VISCOSITY_UNIT.AU_at_70F_g_0_66_faz,
            CQVISCOSITY_UNITEnum.AU_at_70F_g_0_75_faz => VISCOSITY_UNIT.AU_at_70F_g_0_75_faz,
            CQVISCOSITY_UNITEnum.KU_at_25C_PaS => VISCOSITY_UNIT.KU_at_25C_PaS,
            CQVISCOSITY_UNITEnum.AU_at_70F_g_1_075_faz => VISCOSITY_UNIT.AU_at_70F_g_1_075_faz,
            CQVISCOSITY_UNITEnum.GU_at_25C => VISCOSITY_UNIT.GU_at_25C,
            CQVISCOSITY_UNITEnum.AU_at_65F_g_1_faz => VISCOSITY_UNIT.AU_at_65F_g_1_faz,
            CQVISCOSITY_UNITEnum.FI => VISCOSITY_UNIT.FI,
            CQVISCOSITY_UNITEnum.MPa_1_5_S => VISCOSITY_UNIT.MPa_1_5_S,
            CQVISCOSITY_UNITEnum.mPa_1_5_S => VISCOSITY_UNIT.mPa_1_5_S,
            CQVISCOSITY_UNITEnum.Ford_Cup_4 => VISCOSITY_UNIT.Ford_Cup_4,
            CQVISCOSITY_UNITEnum.mPas => VISCOSITY_UNIT.mPas,
            CQVISCOSITY_UNITEnum.EnumTVP_LIQUID_ADDITION_KMP => VISCOSITY_UNIT.EnumTVP_LIQUID_ADDITION_KMP,
            CQVISCOSITY_UNITEnum.EnumTVP_LIQUID_ADDITION_Oz_in => VISCOSITY_UNIT.EnumTVP_LIQUID_ADDITION_Oz_in,
            _ => throw new ArgumentOutOfRangeException(nameof(cqUnit), cqUnit, null)
        };

    /// <summary>
    /// Maps the three ink display types to the domain enum; GetAmountType uses this to read the
    /// formulation parameters.
    /// </summary>
    public static INK_DISPLAY_TYPE ToINK_DISPLAY_TYPE(this CQINK_DISPLAY_TYPEEnum cqType) =>
        cqType switch
        {
            CQINK_DISPLAY_TYPEEnum.NONE => INK_DISPLAY_TYPE.NONE,
            CQINK_DISPLAY_TYPEEnum.STANDARD => INK_DISPLAY_TYPE.STANDARD,
            CQINK_DISPLAY_TYPEEnum.WITHINLEFTOVER => INK_DISPLAY_TYPE.WITHINLEFTOVER,
            _ => throw new ArgumentOutOfRangeException(nameof(cqType), cqType, null)
        };

    /// <summary>
    /// Reverse mapping of the three ink display types; an unknown value throws.
    /// </summary>
    public static CQINK_DISPLAY_TYPEEnum ToCQINK_DISPLAY_TYPEEnum(this INK_DISPLAY_TYPE value) =>
        value switch
        {
            INK_DISPLAY_TYPE.NONE => CQINK_DISPLAY_TYPEEnum.NONE,
            INK_DISPLAY_TYPE.STANDARD => CQINK_DISPLAY_TYPEEnum.STANDARD,
            INK_DISPLAY_TYPE.WITHINLEFTOVER => CQINK_DISPLAY_TYPEEnum.WITHINLEFTOVER,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };

    /// <summary>
    /// Nullable overload: null stays null, and any other value goes through the non-nullable
    /// mapping above, so it can still throw.
    /// </summary>
    public static CQINK_DISPLAY_TYPEEnum? ToCQINK_DISPLAY_TYPEEnum(this INK_DISPLAY_TYPE? value) =>
        value is null ? null : value.Value.ToCQINK_DISPLAY_TYPEEnum();


    /// <summary>
    /// Maps the four batch-addition types; any other value throws.
    /// </summary>
    public static BATCH_ADDITION_TYPE ToBATCH_ADDITION_TYPEEnum(this CQBATCH_ADDITION_TYPEEnum cqType) =>
        cqType switch
        {
            CQBATCH_ADDITION_TYPEEnum.NONE => BATCH_ADDITION_TYPE.NONE,
            CQBATCH_ADDITION_TYPEEnum.ABSOLUTE => BATCH_ADDITION_TYPE.ABSOLUTE,
            CQBATCH_ADDITION_TYPEEnum.PERCENTAGE => BATCH_ADDITION_TYPE.PERCENTAGE,
            CQBATCH_ADDITION_TYPEEnum.WITH_COMPUTATION => BATCH_ADDITION_TYPE.WITH_COMPUTATION,
            _ => throw new ArgumentOutOfRangeException(nameof(cqType), cqType, null)
        };

    /// <summary>
    /// Reverse of the batch-addition mapping, with the same four cases.
    /// </summary>
    public static CQBATCH_ADDITION_TYPEEnum ToCQBATCH_ADDITION_TYPEEnum(this BATCH_ADDITION_TYPE value) =>
        value switch
        {
            BATCH_ADDITION_TYPE.NONE => CQBATCH_ADDITION_TYPEEnum.NONE,
            BATCH_ADDITION_TYPE.ABSOLUTE => CQBATCH_ADDITION_TYPEEnum.ABSOLUTE,
            BATCH_ADDITION_TYPE.PERCENTAGE => CQBATCH_ADDITION_TYPEEnum.PERCENTAGE,
            BATCH_ADDITION_TYPE.WITH_COMPUTATION => CQBATCH_ADDITION_TYPEEnum.WITH_COMPUTATION,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };

    /// <summary>
    /// Maps the seven thickness units by matching member names.
    /// </summary>
    public static THICKNESS_UNIT ToTHICKNESS_UNITEnum(this CQTHICKNESS_UNITEnum cqType) =>
        cqType switch
        {
            CQTHICKNESS_UNITEnum.microns => THICKNESS_UNIT.microns,
            CQTHICKNESS_UNITEnum.MIL_x_100 => THICKNESS_UNIT.MIL_x_100,
            CQTHICKNESS_UNITEnum.g_m2 => THICKNESS_UNIT.g_m2,
            CQTHICKNESS_UNITEnum.GRAMS_PER_SQUARE_FOOT => THICKNESS_UNIT.GRAMS_PER_SQUARE_FOOT,
            CQTHICKNESS_UNITEnum.MIL4 => THICKNESS_UNIT.MIL4,
            CQTHICKNESS_UNITEnum.MIL2 => THICKNESS_UNIT.MIL2,
            CQTHICKNESS_UNITEnum.MIL3 => THICKNESS_UNIT.MIL3,
            _ => throw new ArgumentOutOfRangeException(nameof(cqType), cqType, null)
        };

    /// <summary>
    /// Reverse thickness-unit mapping; an unknown value throws.
    /// </summary>
    public static CQTHICKNESS_UNITEnum ToCQTHICKNESS_UNITEnum(this THICKNESS_UNIT value) =>
        value switch
        {
            THICKNESS_UNIT.microns => CQTHICKNESS_UNITEnum.microns,
            THICKNESS_UNIT.MIL_x_100 => CQTHICKNESS_UNITEnum.MIL_x_100,
            THICKNESS_UNIT.g_m2 => CQTHICKNESS_UNITEnum.g_m2,
            THICKNESS_UNIT.GRAMS_PER_SQUARE_FOOT => CQTHICKNESS_UNITEnum.GRAMS_PER_SQUARE_FOOT,
            THICKNESS_UNIT.MIL4 => CQTHICKNESS_UNITEnum.MIL4,
            THICKNESS_UNIT.MIL2 => CQTHICKNESS_UNITEnum.MIL2,
            THICKNESS_UNIT.MIL3 => CQTHICKNESS_UNITEnum.MIL3,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };

    /// <summary>
    /// Maps the six print processes, keeping the member names from the Cq enum.
    /// </summary>
    public static PrintProcessEnum ToPrintProcessEnum(this CQPrintProcessEnum cqType) =>
        cqType switch
        {
            CQPrintProcessEnum.Gravure => PrintProcessEnum.Gravure,
            CQPrintProcessEnum.Offset => PrintProcessEnum.Offset,
            CQPrintProcessEnum.Flexo => PrintProcessEnum.Flexo,
            CQPrintProcessEnum.TONER => PrintProcessEnum.TONER,
            CQPrintProcessEnum.Screen => PrintProcessEnum.Screen,
            CQPrintProcessEnum.PLASTISOL => PrintProcessEnum.PLASTISOL,
            _ => throw new ArgumentOutOfRangeException(nameof(cqType), cqType, null)
        };

    /// <summary>
    /// Reverse print-process mapping over the same six members.
    /// </summary>
    public static CQPrintProcessEnum ToCQPrintProcessEnum(this PrintProcessEnum value) =>
        value switch
        {
            PrintProcessEnum.Gravure => CQPrintProcessEnum.Gravure,
            PrintProcessEnum.Offset => CQPrintProcessEnum.Offset,
            PrintProcessEnum.Flexo => CQPrintProcessEnum.Flexo,
            PrintProcessEnum.TONER => CQPrintProcessEnum.TONER,
            PrintProcessEnum.Screen => CQPrintProcessEnum.Screen,
            PrintProcessEnum.PLASTISOL => CQPrintProcessEnum.PLASTISOL,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };

    /// <summary>
    /// Maps the two thickness definition modes, Absolute and Relative; anything else throws.
    /// </summary>
    public static ThicknessDefinitionModeEnum ToThicknessDefinitionModeEnum(
        this CQThicknessDefinitionModeEnum cqType) =>
        cqType switch
        {
            CQThicknessDefinitionModeEnum.Absolute =>
                ThicknessDefinitionModeEnum.Absolute,
            CQThicknessDefinitionModeEnum.Relative => ThicknessDefinitionModeEnum.Relative,
            _ => throw new ArgumentOutOfRangeException(nameof(cqType), cqType, null)
        };

    /// <summary>
    /// Reverse of the thickness-definition mapping.
    /// </summary>
    public static CQThicknessDefinitionModeEnum ToCQThicknessDefinitionModeEnum(
        this ThicknessDefinitionModeEnum value) =>
        value switch
        {
            ThicknessDefinitionModeEnum.Absolute => CQThicknessDefinitionModeEnum
                .Absolute,
            ThicknessDefinitionModeEnum.Relative => CQThicknessDefinitionModeEnum.Relative,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };

    /// <summary>
    /// Converts the Cq min/max/fix mode into the enum nested in MinMaxFixMode; only MIN_MAX and FIX
    /// are accepted.
    /// </summary>
    public static MinMaxFixMode.MinMaxFixModeEnum ToMinMaxFixModeEnum(this CQMinMaxFixModeEnum cqType) =>
        cqType switch
        {
            CQMinMaxFixModeEnum.MIN_MAX => MinMaxFixMode.MinMaxFixModeEnum.MIN_MAX,
            CQMinMaxFixModeEnum.FIX => MinMaxFixMode.MinMaxFixModeEnum.FIX,
            _ => throw new ArgumentOutOfRangeException(nameof(cqType), cqType, null)
        };

    /// <summary>
    /// Reverse of the min/max/fix mode mapping.
    /// </summary>
    public static CQMinMaxFixModeEnum ToCQMinMaxFixModeEnum(this MinMaxFixMode.MinMaxFixModeEnum value) =>
        value switch
        {
            MinMaxFixMode.MinMaxFixModeEnum.MIN_MAX => CQMinMaxFixModeEnum.MIN_MAX,
            MinMaxFixMode.MinMaxFixModeEnum.FIX => CQMinMaxFixModeEnum.FIX,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };

    /// <summary>
    /// Takes a nullable Cq weight mode: null returns null, the five named values map by name, and
    /// anything else throws.
    /// </summary>
    public static WeightMode.WeightModeEnum? ToWeightModeEnum(this CQWeightModeEnum? cqType) =>
        cqType switch
        {
            null => null,
            CQWeightModeEnum.Undefined => WeightMode.WeightModeEnum.Undefined,
            CQWeightModeEnum.ALL_WEIGHT => WeightMode.WeightModeEnum.ALL_WEIGHT,
            CQWeightModeEnum.NO_WEIGHT => WeightMode.WeightModeEnum.NO_WEIGHT,
            CQWeightModeEnum.ONLY_PIGMENTS_AND_BINDER => WeightMode.WeightModeEnum.ONLY_PIGMENTS_AND_BINDER,
            CQWeightModeEnum.ONLY_PIGMENTS => WeightMode.WeightModeEnum.ONLY_PIGMENTS,
            _ => throw new ArgumentOutOfRangeException(nameof(cqType), cqType, null)
        };

    /// <summary>
    /// Non-nullable reverse mapping; Undefined is a real member here and maps like the others.
    /// </summary>
    public static CQWeightModeEnum ToCQWeightModeEnum(this WeightMode.WeightModeEnum value) =>
        value switch
        {
            WeightMode.WeightModeEnum.Undefined => CQWeightModeEnum.Undefined,
            WeightMode.WeightModeEnum.ALL_WEIGHT => CQWeightModeEnum.ALL_WEIGHT,
            WeightMode.WeightModeEnum.NO_WEIGHT => CQWeightModeEnum.NO_WEIGHT,
            WeightMode.WeightModeEnum.ONLY_PIGMENTS_AND_BINDER => CQWeightModeEnum.ONLY_PIGMENTS_AND_BINDER,
            WeightMode.WeightModeEnum.ONLY_PIGMENTS => CQWeightModeEnum.ONLY_PIGMENTS,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };

    /// <summary>
    /// Private because only ToUnits needs it; maps the two rounding types.
    /// </summary>
    private static FormulationUnitRoundingType ToFormulationUnitRoundingType(
        this CQFormulationUnitRoundingTypeEnum cqType) =>
        cqType switch
        {
            CQFormulationUnitRoundingTypeEnum.WEIGH_VOLUME => FormulationUnitRoundingType.WEIGH_VOLUME,
            CQFormulationUnitRoundingTypeEnum.AMOUNT => FormulationUnitRoundingType.AMOUNT,
            _ => throw new ArgumentOutOfRangeException(nameof(cqType), cqType, null)
        };

    /// <summary>
    /// Private counterpart for ToCQUnits; both rounding types map by name.
    /// </summary>
    private static CQFormulationUnitRoundingTypeEnum ToCQFormulationUnitRoundingTypeEnum(
        this FormulationUnitRoundingType value) =>
        value switch
        {
            FormulationUnitRoundingType.WEIGH_VOLUME => CQFormulationUnitRoundingTypeEnum.WEIGH_VOLUME,
            FormulationUnitRoundingType.AMOUNT => CQFormulationUnitRoundingTypeEnum.AMOUNT,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };

    /// <summary>
    /// Maps all twenty-four Cq delta types to the domain enum by name; any other value throws.
    /// ToCalculationParameters uses it, and the export side calls ToCQDELTA_TYPEEnum.
    /// </summary>
    public static DELTA_TYPE ToDELTA_TYPEEnum(this CQDELTA_TYPEEnum value) =>
        value switch
        {
            CQDELTA_TYPEEnum.UNKNOWN => DELTA_TYPE.UNKNOWN,
            CQDELTA_TYPEEnum.NONE => DELTA_TYPE.NONE,
            CQDELTA_TYPEEnum.K1_K2_K3 => DELTA_TYPE.K1_K2_K3,
            CQDELTA_TYPEEnum.E2000 => DELTA_TYPE.E2000,
            CQDELTA_TYPEEnum.E94 => DELTA_TYPE.E94,
            CQDELTA_TYPEEnum.CIELab => DELTA_TYPE.CIELab,
            CQDELTA_TYPEEnum.CMC => DELTA_TYPE.CMC,
            CQDELTA_TYPEEnum.D1STAR => DELTA_TYPE.D1STAR,
            CQDELTA_TYPEEnum.LCH => DELTA_TYPE.LCH,
            CQDELTA_TYPEEnum.DSCE => DELTA_TYPE.DSCE,
            CQDELTA_TYPEEnum.DSCG => DELTA_TYPE.DSCG,
            CQDELTA_TYPEEnum.DSDWO => DELTA_TYPE.DSDWO,
            CQDELTA_TYPEEnum.DSDWG => DELTA_TYPE.DSDWG,
            CQDELTA_TYPEEnum.DSIB => DELTA_TYPE.DSIB,
            CQDELTA_TYPEEnum.DSIW => DELTA_TYPE.DSIW,
            CQDELTA_TYPEEnum.DSTM => DELTA_TYPE.DSTM,
            CQDELTA_TYPEEnum.DSE => DELTA_TYPE.DSE,
            CQDELTA_TYPEEnum.D2_WO => DELTA_TYPE.D2_WO,
            CQDELTA_TYPEEnum.XLAB_2 => DELTA_TYPE.XLAB_2,
            CQDELTA_TYPEEnum.XLCH_2 => DELTA_TYPE.XLCH_2,
            CQDELTA_TYPEEnum.CMC11 => DELTA_TYPE.CMC11,
            CQDELTA_TYPEEnum.CMC21 => DELTA_TYPE.CMC21,
            CQDELTA_TYPEEnum.DScWG => DELTA_TYPE.DScWG,
            CQDELTA_TYPEEnum.DIN99 => DELTA_TYPE.DIN99,
            _ => throw new ArgumentOutOfRangeException(nameof(value), value, null)
        };

    /// <summary>
    /// The stored units keep UnitType and RoundingType as ints, so each is cast to its domain enum
    /// and then converted. For example, a stored RoundingType that names no
    /// FormulationUnitRoundingType member survives the cast but then makes
    /// ToCQFormulationUnitRoundingTypeEnum throw.
    /// </summary>
    public static CQUnits ToCQUnits(this FormulationParametersBlob.Units unit) =>
        new()
        {
            IngredientType = unit.IngredientType,
            UseDefault = unit.UseDefault,
            UnitType = ((FORMULATION_TYPE)unit.UnitType).ToCQFORMULATION_TYPEEnum(),
            UnitFactor = unit.UnitFactor,
            Prefix1 = unit.Prefix1,
            Fraction1 = unit.Fraction1,
            Suffix1 = unit.Suffix1,
            ShowIfZero1 = unit.ShowIfZero1,
            Prefix2 = unit.Prefix2,
            Fraction2 = unit.Fraction2,
            Suffix2 = unit.Suffix2,
            ShowIfZero2 = unit.ShowIfZero2,
            Prefix3 = unit.Prefix3,
            Fraction3 = unit.Fraction3,
            Suffix3 = unit.Suffix3,
            ShowIfZero3 = unit.ShowIfZero3,
            DecimalsOfLastUnit = unit.DecimalsOfLastUnit,
            RoundOff = unit.RoundOff,
            RoundingType = ((FormulationUnitRoundingType)unit.RoundingType).ToCQFormulationUnitRoundingTypeEnum()
        };

    /// <summary>
    /// Reverse of ToCQUnits: both enums are converted to domain values and then stored as their int
    /// values; all other fields are copied directly.
    /// </summary>
    public static FormulationParametersBlob.Units ToUnits(this CQUnits cq) =>
        new()
        {
            IngredientType = cq.IngredientType,
            UseDefault = cq.UseDefault,
            UnitType = (int)cq.UnitType.ToFORMULATION_TYPEEnum(),
            UnitFactor = cq.UnitFactor,
            Prefix1 = cq.Prefix1,
            Fraction1 = cq.Fraction1,
            Suffix1 = cq.Suffix1,
            ShowIfZero1 = cq.ShowIfZero1,
            Prefix2 = cq.Prefix2,
            Fraction2 = cq.Fraction2,
            Suffix2 = cq.Suffix2,
            ShowIfZero2 = cq.ShowIfZero2,
            Prefix3 = cq.Prefix3,
            Fraction3 = cq.Fraction3,
            Suffix3 = cq.Suffix3,
            ShowIfZero3 = cq.ShowIfZero3,
            DecimalsOfLastUnit = cq.DecimalsOfLastUnit,
            RoundOff = cq.RoundOff,
            RoundingType = (int)cq.RoundingType.ToFormulationUnitRoundingType()
        };
    #endregion

    /// <summary>
    /// An extension block declaring members on CQResult, with cqResult as the receiver used by both
    /// members below.
    /// </summary>
    extension(CQResult cqResult)
    {
        // Chooses the amount type for a Cq result: result type 121 and any non-ink industry both
        // give Formulation, and only ink results look at the ink display type.
        public AmountType GetAmountType()
        {
            // This check comes first, so for this result type the industry lookup in IsInk never
            // runs.
            if (cqResult.ResultType == 121)
            {
                return AmountType.Formulation;
            }

            // For every non-ink industry the result is Formulation, whatever the formulation
            // parameters say.
            if (!cqResult.IsInk())
            {
                return AmountType.Formulation;
            }

            // Only reached for ink results; FormulationParameters must be set here, and an unknown
            // display type throws in ToINK_DISPLAY_TYPE.
            INK_DISPLAY_TYPE inkDisplayType = ToINK_DISPLAY_TYPE(cqResult.FormulationParameters.InkDisplayType);
            // The domain display type decides the final amount type through AmountType's own
            // lookup.
            return AmountType.GetAmountTypeFromInkDisplayType(inkDisplayType);
        }

        // Private extension member, so it can only be called from inside this block.
        private bool IsInk()
        {
            // Resolves the industry from IndustryOid with IndustryTypeSafe.FromGuid and reads its
            // ink flag.
            return IndustryTypeSafe.FromGuid(cqResult.IndustryOid).IsInkIndustry;
        }
    }
}
