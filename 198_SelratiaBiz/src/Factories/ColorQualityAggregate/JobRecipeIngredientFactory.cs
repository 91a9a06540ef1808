/*
 * Builds JobRecipeIngredient entities from four sources: a CQ solid recipe, a stored ingredient
 * with formulation parameters and per-user-group price records, an existing JobRecipeIngredient,
 * or a default solvent. Every single-item path ends in the long positional Create, which takes a
 * fresh instance from the base class's parameterless Create and assigns all 24 fields. The
 * collection overloads loop over the single-item ones and return an empty list when the source
 * collection is null. Before storing a color preview, the recipe and ingredient paths first invert
 * it and then strip overblack through the color preview service.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Selratia.Biz.Factories.ColorQualityAggregate
{
    public class JobRecipeIngredientFactory : EntityFactoryBase<JobRecipeIngredient>, IJobRecipeIngredientFactory
    {
        /// <summary>
        /// Used only by the colorant-set overload, to report set entries whose Ingredient is
        /// missing.
        /// </summary>
        private readonly IColibriLoggerSingleton logger;
        private readonly IColorPreviewService colorPreviewService;
        /// <summary>
        /// Called once per ingredient in the formulation-parameters path, so a collection of n
        /// ingredients makes n viscosity lookups.
        /// </summary>
        private readonly IViscosityService viscosityService;

        public JobRecipeIngredientFactory(IColorPreviewService colorPreviewService, IColibriLoggerSingleton logger, IViscosityService viscosityService)
        {
            this.colorPreviewService = colorPreviewService;
            this.logger = logger;
            this.viscosityService = viscosityService;
        }

        /// <summary>
        /// Uses the fixed solvent Oid and falls back to the localized solvent literal when the name
        /// is null or empty. Positionally it sets an empty preview, sequence -1, bind conc 0, conc
        /// 100, density 1.0, viscosity 0, solvent conc 100, ink conc 0, price 0.1m, concentration
        /// factor 1, and zero for heavy ink viscosity, ink paste conc and ink tech binder conc.
        /// </summary>
        public JobRecipeIngredient CreateSolvent(double amount, VISCOSITY_UNIT viscosityUnit, string solventName)
        {
            return this.Create(INGREDIENT_GUID.SOLVENT_OID, string.IsNullOrEmpty(solventName) ? LiteralsResx.SOLVENT : solventName, "", IngredientType.Solvent, ColorGroup.None,
                amount, -1, EXPERTSYSTEM_RATING.UNDEFINED, 0, 100, 1.0, 0.0, 100, 0.0, viscosityUnit, false, 0.1m, "", "", "", 1, 0, 0, 0);
        }

        /// <summary>
        /// Picks the recipe amount that matches amountType.Enum. Missing nullable values default to
        /// 0, IsFixed to false, price to 0.1m, and the expert rating to UNDEFINED.
        /// </summary>
        public JobRecipeIngredient Create(CQSolidRecipe solidRecipe, AmountType amountType)
        {
            // Both arguments are checked before any of their members are read.
            Check.ArgumentNullCheck(solidRecipe,   nameof(solidRecipe),   nameof(Create));
            Check.ArgumentNullCheck(amountType,    nameof(amountType),    nameof(Create));

            return Create(
                solidRecipe.IngredientOid,
                solidRecipe.IngredientName,
                this.colorPreviewService.RemoveOverblackPreview(this.colorPreviewService.Invert(solidRecipe.ColorPreview)),
                solidRecipe.IngredientType.ToIngredientTypeEnum(),
                solidRecipe.GetIngredientColorGroup().ToColorGroup(),
                solidRecipe.GetAmount(amountType.Enum),
                solidRecipe.Sequence,
                solidRecipe.ExpertRating.HasValue ? solidRecipe.ExpertRating.Value.ToEXPERTSYSTEM_RATING() : EXPERTSYSTEM_RATING.UNDEFINED,
                solidRecipe.IngredientBindConc ?? 0,
                solidRecipe.IngredientConc ?? 0,
                solidRecipe.IngredientDensity ?? 0,
                solidRecipe.Viscosity ?? 0,
                solidRecipe.SolvConc ?? 0,
                solidRecipe.InkConc ?? 0,
                solidRecipe.GetViscosityUnitOrDefault(),
                solidRecipe.IsFixed ?? false,
                solidRecipe.IngredientPrice ?? 0.1m,
                solidRecipe.ProductCode,
                solidRecipe.LotNo,
                solidRecipe.Comment,
                solidRecipe.GetConcentrationFactorOrDefault(),
                solidRecipe.GetHeavyInkViscosityOrDefault(),
                solidRecipe.GetInkPasteConcOrDefault(),
                solidRecipe.GetInkTechBinderConcOrDefault());
        }

        /// <summary>
        /// Gravimetric content starts at 0, sequence at -1 and rating at UNDEFINED, IsFixed is
        /// false and heavy ink viscosity is 0; everything else comes from the ingredient, the
        /// viscosity lookup and the optional cost and strength records.
        /// </summary>
        public JobRecipeIngredient Create(CQFormulationParameters formulationParameters, Ingredient ingredient, Ingredient_UserGroup_Price cost, Ingredient_UserGroup_Price strength)
        {
            this.NullCheck(formulationParameters, "formulationParameters");
            this.NullCheck(ingredient, "ingredient");

            // The formulation parameters are converted before the lookup, and a null is passed as
            // the third argument; the result may be null, which the mapping below handles.
            var viscosity = this.viscosityService.GetViscosity(formulationParameters.ToFormulationParameters(), ingredient, null);

            // With no viscosity result, viscosity, solvent conc and ink conc become NaN and the
            // unit becomes Pas; with a result but no defined viscosity, viscosity is 1.0. Price
            // falls back from the user-group cost to the global price to 0.1m. Ink tech binder
            // conc is the remainder of ink paste conc, e.g. paste 30 gives binder 70, and a null
            // paste gives paste 0 and binder 100.
            return this.Create(
                ingredient.Oid,
                ingredient.IngredientTradeNameOrName,
                this.colorPreviewService.RemoveOverblackPreview(this.colorPreviewService.Invert(ingredient.DisplayColorOverWhiteBlack)),
                ingredient.IngredientType,
                ingredient.GetColorGroupOrDefault(),
                0, -1, EXPERTSYSTEM_RATING.UNDEFINED,
                ingredient.BindConc ?? 0,
                ingredient.Conc ?? 0,
                ingredient.GetDensityOrDefault(),
                viscosity != null  ? viscosity.HasViscosityDefined() ? viscosity.GetViscosity() : 1.0 : Double.NaN ,
                viscosity?.GetSolvConcOrDefault()               ?? Double.NaN ,
                viscosity?.GetInkConcOrDefault()                ?? Double.NaN ,
                viscosity?.GetViscosityUnitOrDefault() ?? VISCOSITY_UNIT.Pas ,
                false,
                cost?.Price ?? ingredient.GlobalPrice ?? 0.1m,
                ingredient.ProductCode,
                ingredient.LotNo,
                ingredient.Memo,
                strength?.ConcentrationFactor ?? 1.0,
                0,
                ingredient.InkPasteConc ?? 0,
                ingredient.InkPasteConc is not null ? 100.0 - ingredient.InkPasteConc.Value : 100.0);
        }

        /// <summary>
        /// Copies the 24 fields one by one into a new entity; the preview is taken as it stands,
        /// with no second invert or overblack step.
        /// </summary>
        public JobRecipeIngredient Create(JobRecipeIngredient jobRecipeIngredient)
        {
            this.NullCheck(jobRecipeIngredient, "jobRecipeIngredient");

            var jri = jobRecipeIngredient;

            return this.Create(
                jri.IngredientOid,
                jri.IngredientName,
                jri.ColorPreview,
                jri.IngredientType,
                jri.IngredientColorGroup,
                jri.GravimetricContent,
                jri.Sequence,
                jri.ExpertRating,
                jri.IngredientBindConc,
                jri.IngredientConc,
                jri.IngredientDensity,
                jri.Viscosity,
                jri.SolvConc,
                jri.InkConc,
                jri.ViscosityUnit,
                jri.IsFixed,
                jri.IngredientPrice,
                jri.ProductCode,
                jri.LotNo,
                jri.Comment,
                jri.ConcentrationFactor,
                jri.HeavyInkViscosity,
                jri.InkPasteConc,
                jri.InkTechBinderConc);
        }

        /// <summary>
        /// Many neighbouring parameters are doubles, so a call with two of them swapped still
        /// compiles; every caller passes them by position in exactly this order.
        /// </summary>
        public JobRecipeIngredient Create(
            Guid                   ingredientOid          ,
            string                 ingredientName         ,
            string                 colorPreview           ,
            IngredientType         ingredientType         ,
            ColorGroup             ingredientColorGroup   ,
            double                 gravimetricContent     ,
            int                    sequence               ,
            EXPERTSYSTEM_RATING    expertRating           ,

            double                ingredientBindConc     ,
            double                ingredientConc         ,
            double                ingredientDensity      ,
            double                viscosity              ,
            double                solvConc               ,
            double                inkConc                ,
            VISCOSITY_UNIT        viscosityUnit          ,
            bool                  isFixed                ,
            decimal               ingredientPrice        ,
            string                productCode            ,
            string                lotNo                  ,
            string                comment                ,
            double                concentrationFactor    ,
            double                heavyInkViscosity      ,
            double                inkPasteConc           ,
            double                inkTechBinderConc      )
        {
            // The instance comes from the base factory, and every assignment below overwrites
            // whatever default it carries.
            JobRecipeIngredient jobRecipeIngredient = Create();

            jobRecipeIngredient.IngredientOid = ingredientOid;
            jobRecipeIngredient.IngredientName = ingredientName;
            jobRecipeIngredient.ColorPreview = colorPreview;
            jobRecipeIngredient.IngredientType = ingredientType;
            jobRecipeIngredient.IngredientColorGroup = ingredientColorGroup;
            jobRecipeIngredient.GravimetricContent = gravimetricContent;
            jobRecipeIngredient.Sequence = sequence;
            jobRecipeIngredient.ExpertRating = expertRating;
            jobRecipeIngredient.IngredientBindConc = ingredientBindConc;
            jobRecipeIngredient.IngredientConc = ingredientConc;
            jobRecipeIngredient.IngredientDensity = ingredientDensity;
            jobRecipeIngredient.Viscosity = viscosity;
            jobRecipeIngredient.ViscosityUnit = viscosityUnit;
            jobRecipeIngredient.SolvConc = solvConc;
            jobRecipeIngredient.InkConc = inkConc;
            jobRecipeIngredient.IsFixed = isFixed;
            jobRecipeIngredient.IngredientPrice = ingredientPrice;
            jobRecipeIngredient.ProductCode = productCode;
            jobRecipeIngredient.LotNo = lotNo;
            jobRecipeIngredient.Comment = comment;
            jobRecipeIngredient.ConcentrationFactor = concentrationFactor;
            jobRecipeIngredient.HeavyInkViscosity = heavyInkViscosity;
            jobRecipeIngredient.InkPasteConc = inkPasteConc;
            jobRecipeIngredient.InkTechBinderConc = inkTechBinderConc;

            return jobRecipeIngredient;
        }


        /// <summary>
        /// A null collection gives an empty list, and null items are dropped, so the result can be
        /// shorter than the input.
        /// </summary>
        public List<JobRecipeIngredient> Create(ICollection<JobRecipeIngredient> jobRecipeIngredients)
        {
            var result = new List<JobRecipeIngredient>();
            if (jobRecipeIngredients == null)
            {
                return result;
            }

            foreach (var jri in jobRecipeIngredients.Where(i => i != null))
            {
                result.Add(this.Create(jri));
            }

            return result;
        }

        /// <summary>
        /// amountType is checked even when solidRecipes is null. Items are not filtered, so a null
        /// item reaches the single-recipe Create and its argument check.
        /// </summary>
        public List<JobRecipeIngredient> Create(ICollection<CQSolidRecipe> solidRecipes, AmountType amountType)
        {
            Check.ArgumentNullCheck(amountType, nameof(amountType), nameof(Create));

            var result = new List<JobRecipeIngredient>();
            if (solidRecipes == null)
            {
                return result;
            }

            foreach (var solidRecipe in solidRecipes)
            {
                result.Add(this.Create(solidRecipe, amountType));
            }

            return result;
        }

        /// <summary>
        /// Cost and strength records are matched to each ingredient by IngredientOid, and the first
        /// match wins. With no match, the single-item Create falls back to the global price and a
        /// concentration factor of 1.0.
        /// </summary>
        public List<JobRecipeIngredient> Create(CQFormulationParameters formulationParameters, ICollection<Ingredient> ingredients, IList<Ingredient_UserGroup_Price> costs, IList<Ingredient_UserGroup_Price> strengths)
        {
            Check.ArgumentNullCheck(formulationParameters, nameof(formulationParameters), nameof(Create));
            Check.ArgumentNullCheck(costs, "costs", nameof(Create));
            Check.ArgumentNullCheck(strengths, "strengths", nameof(Create));

            var result = new List<JobRecipeIngredient>();
            if (ingredients == null)
            {
                return result;
            }

            foreach (var ingredient in ingredients)
            {
                var strength = strengths?.FirstOrDefault(iugp => iugp.IngredientOid == ingredient.Oid);
                var cost     = costs?    .FirstOrDefault(iugp => iugp.IngredientOid == ingredient.Oid);
                result.Add(this.Create(formulationParameters, ingredient, cost, strength));
            }

            return result;
        }

        /// <summary>
        /// Entries are ordered by the ingredient's color group, so the result comes out grouped by
        /// color. Prices and strengths are matched by the set entry's IngredientOid.
        /// </summary>
        public List<JobRecipeIngredient> Create(CQFormulationParameters formulationParameters, ColorantSet colorantSet, IList<Ingredient_UserGroup_Price> costs, IList<Ingredient_UserGroup_Price> strengths)
        {
            Check.ArgumentNullCheck(formulationParameters, nameof(formulationParameters), nameof(Create));
            Check.ArgumentNullCheck(colorantSet, nameof(colorantSet), nameof(Create));
            Check.ArgumentNullCheck(costs, "costs", nameof(Create));
            Check.ArgumentNullCheck(strengths, "strengths", nameof(Create));

            var result = new List<JobRecipeIngredient>();
            foreach (var csi in colorantSet.ColorantSetIngredient.OrderBy(csi => csi.Ingredient.GetColorGroupOrDefault()))
            {
                // An entry whose Ingredient did not load is logged with its Oid and skipped, so
                // the result can hold fewer items than the set.
                if (csi.Ingredient == null)
                {
                    this.logger.ErrorFormat("Could not get Ingredient from '{0}'.", csi.IngredientOid);
                    continue;
                }

                var strength = strengths != null ? strengths.FirstOrDefault(iugp => iugp.IngredientOid == csi.IngredientOid) : null;
                var cost     = costs     != null ? costs    .FirstOrDefault(iugp => iugp.IngredientOid == csi.IngredientOid) : null;
                result.Add(this.Create(formulationParameters, csi.Ingredient, cost, strength));
            }
            return result;
        }
    }
}
