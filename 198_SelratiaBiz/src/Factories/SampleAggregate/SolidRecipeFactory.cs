/*
 * Builds SolidRecipe entities, each one ingredient line of a sample recipe, from raw field values,
 * a catalogue ingredient with formulation parameters, a combinatorics ingredient, an existing
 * recipe, or a job recipe ingredient. Every overload except CreateSolidRecipe ends in the
 * thirty-argument Create. That method takes a fresh entity from the base factory's Create() and
 * assigns each value to it. The other overloads differ only in which of those thirty values they
 * fill and which they pass as null. The ingredient-plus-parameters overload also asks the injected
 * viscosity service for the closest calibration. The list overloads map items one to one and keep
 * their input order.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System;
using System.Collections.Generic;

namespace Selratia.Biz.Factories.SampleAggregate;

public class SolidRecipeFactory : EntityFactoryBase<Domain.DbEntities.SampleAggregate.SolidRecipe>, ISolidRecipeFactory
{
    /// <summary>
    /// Used only by the overload taking an Ingredient and FormulationParameters, to look up the
    /// viscosity calibration.
    /// </summary>
    private readonly IViscosityService viscosityService;
    public SolidRecipeFactory(IViscosityService viscosityService) : base()
    {
        this.viscosityService = viscosityService;
    }

    public global::Selratia.Domain.DbEntities.SampleAggregate.SolidRecipe Create(
        int sequence,
        Guid ingredientOid,
        IngredientType ingredientType,
        string ingredientName,
        double? concentration,
        double? ingredientBindConc,
        double? ingredientConc,
        double? ingredientDensity,
        double? formulationConcentration,
        double? formulationConcentration1,
        double? viscosity,
        double? solvConc,
        double? inkConc,
        VISCOSITY_UNIT? unit,
        EXPERTSYSTEM_RATING? expertRating,
        decimal? ingredientPrice,
        bool? isFixed,
        string colorPreview,
        string colorIndex,
        ColorGroup? ingredientColorGroup,
        double? inkPasteConc,
        string productCode,
        string lotNo,
        string comment,
        bool? fixFormulationConcentration,
        double? heavyInkAmount,
        double? pasteInkAmount,
        double? printReadyInkAmount,
        double? transientConcentrationFactor,
        double? volumetricContent)
    {
        // Only the name is checked; every other reference or nullable argument may be null and is
        // stored as given.
        if (ingredientName == null)
        {
            throw new ArgumentNullException(nameof(ingredientName));
        }
        // A new entity from the base factory; every field below overwrites whatever it starts
        // with, so the result depends only on the arguments.
        Domain.DbEntities.SampleAggregate.SolidRecipe ret = Create();
        ret.Sequence = sequence;
        ret.IngredientOid = ingredientOid;
        ret.IngredientType = ingredientType;
        ret.IngredientName = ingredientName;
        ret.Concentration = concentration;
        ret.IngredientBindConc = ingredientBindConc;
        ret.IngredientConc = ingredientConc;
        ret.IngredientDensity = ingredientDensity;
        ret.FormulationConcentration = formulationConcentration;
        ret.FormulationConcentration1 = formulationConcentration1;
        ret.Viscosity = viscosity;
        ret.InkConc = inkConc;
        ret.SolvConc = solvConc;
        ret.Unit = unit;
        // The enum is stored as its integer value, and null stays null; the copy overload turns it
        // back into the enum through GetExpertSystemRatingOrDefault.
        ret.ExpertRating = expertRating != null ? (int)expertRating : null;
        ret.IngredientPrice = ingredientPrice;
        ret.IsFixed = isFixed;
        ret.ColorPreview = colorPreview;
        ret.ColorIndex = colorIndex;
        ret.IngredientColorGroup = ingredientColorGroup;
        ret.InkPasteConc = inkPasteConc;
        ret.ProductCode = productCode;
        ret.LotNo = lotNo;
        ret.Comment = comment;
        ret.FixFormulationConcentration = fixFormulationConcentration;
        ret.HeavyInkAmount = heavyInkAmount;
        ret.PasteInkAmount = pasteInkAmount;
        // The print-ready amount is stored under the shorter property name PrInkAmount.
        ret.PrInkAmount = printReadyInkAmount;
        ret.VolumetricContent = volumetricContent;
        // The transient factor argument is stored as ConcentrationFactor; the copy overload reads
        // it back from there.
        ret.ConcentrationFactor = transientConcentrationFactor;

        return ret;
    }

    public Domain.DbEntities.SampleAggregate.SolidRecipe Create(
        int sequence,
        Ingredient ingredient,
        FormulationParameters formulationParameters,
        double? concentration,
        double? formulationConcentration,
        double? formulationConcentration1,
        bool? isFixed,
        string comment,
        bool? fixFormulationConcentration)
    {
        // Both checks run before the viscosity lookup, which dereferences neither argument itself.
        Check.ArgumentNullCheck(ingredient, nameof(ingredient), nameof(Create));
        Check.ArgumentNullCheck(formulationParameters, nameof(formulationParameters), nameof(Create));

        // The third argument is passed as null; the returned calibration may be null when nothing
        // matches.
        Viscosity? viscosityCalibration = viscosityService.GetClosestViscosityCalibration(formulationParameters, ingredient, null);

        // Without a calibration, viscosity, solvent and ink concentration are null and the unit
        // falls back to DP. With a calibration whose Viscosity1 has no value, viscosity becomes 1.
        // The five trailing nulls leave the three ink amounts, the concentration factor and the
        // volumetric content unset.
        return Create(
            sequence,
            ingredient.Oid,
            ingredient.IngredientType,
            ingredient.Name,
            concentration,
            ingredient.BindConc,
            ingredient.Conc,
            ingredient.Density,
            formulationConcentration,
            formulationConcentration1,
            viscosityCalibration?.Viscosity1.GetValueOrDefault(1),
            viscosityCalibration?.GetSolvConcOrDefault(),
            viscosityCalibration?.GetInkConcOrDefault(),
            viscosityCalibration?.GetViscosityUnitOrDefault() ?? VISCOSITY_UNIT.DP,
            ingredient.ExpertRating,
            ingredient.GlobalPrice,
            isFixed,
            ingredient.DisplayColorOverWhiteBlack,
            ingredient.ColorIndex,
            ingredient.ColorGroup,
            ingredient.InkPasteConc,
            ingredient.ProductCode,
            ingredient.LotNo,
            comment,
            fixFormulationConcentration,
            null,
            null,
            null,
            null,
            null);
    }

    /// <summary>
    /// The ingredient is not null-checked here, so a null one fails on its first property read. Its
    /// FixConc fills the concentration slot. Bind and ingredient concentration, all viscosity data,
    /// expert rating, colour index, ink-paste concentration, product code, lot number and comment
    /// are left null. The three ink amounts come from the arguments.
    /// </summary>
    public global::Selratia.Domain.DbEntities.SampleAggregate.SolidRecipe Create(
        int sequence,
        Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.Ingredient ingredient,
        double? formulationConcentration1,
        bool? isFixed,
        bool? fixFormulationConcentration,
        double? heavyInkAmount,
        double? pasteInkAmount,
        double? printReadyInkAmount)
    {
        return Create(
            sequence,
            ingredient.IngredientOid,
            ingredient.IngredientType,
            ingredient.Name,
            ingredient.FixConc,
            null,
            null,
            ingredient.Density,
            ingredient.FormulationConcentration,
            formulationConcentration1,
            null,
            null,
            null,
            null,
            null,
            ingredient.Price,
            isFixed,
            ingredient.DisplayColorOverWhiteBlack,
            null,
            ingredient.ColorGroup,
            null,
            null,
            null,
            null,
            fixFormulationConcentration,
            heavyInkAmount,
            pasteInkAmount,
            printReadyInkAmount,
            null,
            null);
    }

    public Domain.DbEntities.SampleAggregate.SolidRecipe Create(global::Selratia.Domain.DbEntities.SampleAggregate.SolidRecipe solidRecipe)
    {
        if (solidRecipe == null)
        {
            throw new ArgumentNullException(nameof(solidRecipe));
        }

        // Unit and rating pass through the Or-Default getters because the big Create takes them as
        // enums, while the entity stores the rating as an integer. The last two arguments keep the
        // big Create's order: concentration factor before volumetric content.
        return Create(
          solidRecipe.Sequence,
          solidRecipe.IngredientOid,
          solidRecipe.IngredientType,
          solidRecipe.IngredientName,
          solidRecipe.Concentration,
          solidRecipe.IngredientBindConc,
          solidRecipe.IngredientConc,
          solidRecipe.IngredientDensity,
          solidRecipe.FormulationConcentration,
          solidRecipe.FormulationConcentration1,
          solidRecipe.Viscosity,
          solidRecipe.SolvConc,
          solidRecipe.InkConc,
          solidRecipe.GetViscosityUnitOrDefault(),
          solidRecipe.GetExpertSystemRatingOrDefault(),
          solidRecipe.IngredientPrice,
          solidRecipe.IsFixed,
          solidRecipe.ColorPreview,
          solidRecipe.ColorIndex,
          solidRecipe.IngredientColorGroup,
          solidRecipe.InkPasteConc,
          solidRecipe.ProductCode,
          solidRecipe.LotNo,
          solidRecipe.Comment,
          solidRecipe.FixFormulationConcentration,
          solidRecipe.HeavyInkAmount,
          solidRecipe.PasteInkAmount,
          solidRecipe.PrInkAmount,
          solidRecipe.ConcentrationFactor,
          solidRecipe.VolumetricContent);
    }

    public List<Domain.DbEntities.SampleAggregate.SolidRecipe> Create(IList<Domain.DbEntities.SampleAggregate.SolidRecipe> solidRecipes)
    {
        // A null item inside the list is rejected by the single-recipe overload with
        // ArgumentNullException, which stops the whole copy.
        Check.ArgumentNullCheck(solidRecipes, nameof(solidRecipes), nameof(Create));
        List<Domain.DbEntities.SampleAggregate.SolidRecipe> ret = new List<Domain.DbEntities.SampleAggregate.SolidRecipe>();
        foreach (var item in solidRecipes)
        {
            ret.Add(Create(item));
        }
        return ret;
    }

    /// <summary>
    /// The list itself is not checked here; each item is checked inside the single-item overload.
    /// </summary>
    public List<Domain.DbEntities.SampleAggregate.SolidRecipe> Create(IList<JobRecipeIngredient> jobRecipeIngredients, AmountType amountType)
    {
        List<Domain.DbEntities.SampleAggregate.SolidRecipe> ret = new List<Domain.DbEntities.SampleAggregate.SolidRecipe>();
        foreach (var jobRecipeIngredient in jobRecipeIngredients)
        {
            ret.Add(Create(jobRecipeIngredient, amountType));
        }
        return ret;
    }

    /// <summary>
    /// Returns an entity with no fields assigned, unlike the other overloads.
    /// </summary>
    public Domain.DbEntities.SampleAggregate.SolidRecipe CreateSolidRecipe()
    {
        return Create();
    }

    public Domain.DbEntities.SampleAggregate.SolidRecipe Create(
        JobRecipeIngredient jobRecipeIngredient,
        AmountType amountType)
    {
        NullCheck(jobRecipeIngredient, nameof(jobRecipeIngredient));

        // Concentration and both formulation concentrations are left null. IsFixed fills both the
        // isFixed and the fixFormulationConcentration slots. The amount slots are left null, and
        // the amount is applied afterwards.
        var ret = Create(
            jobRecipeIngredient.Sequence,
            jobRecipeIngredient.IngredientOid,
            jobRecipeIngredient.IngredientType,
            jobRecipeIngredient.IngredientName,
            null,
            jobRecipeIngredient.IngredientBindConc,
            jobRecipeIngredient.IngredientConc,
            jobRecipeIngredient.IngredientDensity,
            null,
            null,
            jobRecipeIngredient.Viscosity,
            jobRecipeIngredient.SolvConc,
            jobRecipeIngredient.InkConc,
            jobRecipeIngredient.ViscosityUnit,
            jobRecipeIngredient.ExpertRating,
            jobRecipeIngredient.IngredientPrice,
            jobRecipeIngredient.IsFixed,
            jobRecipeIngredient.ColorPreview,
            jobRecipeIngredient.ColorIndex,
            jobRecipeIngredient.IngredientColorGroup,
            jobRecipeIngredient.InkPasteConc,
            jobRecipeIngredient.ProductCode,
            jobRecipeIngredient.LotNo,
            jobRecipeIngredient.Comment,
            jobRecipeIngredient.IsFixed,
            null,
            null,
            null,
            jobRecipeIngredient.ConcentrationFactor,
            null
            );

        // The gravimetric content is applied last, through SetAmount with the enum held by
        // amountType, on the entity built just above.
        ret.SetAmount(jobRecipeIngredient.GravimetricContent, amountType.Enum);

        return ret;
    }
}
