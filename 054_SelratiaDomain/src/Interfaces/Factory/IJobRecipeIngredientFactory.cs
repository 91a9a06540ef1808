/*
 * Declares the contract for producing JobRecipeIngredient objects from several sources: a solvent
 * amount, a CQSolidRecipe with an AmountType, formulation parameters with an Ingredient and its
 * cost and strength price entries, an existing JobRecipeIngredient, or a flat list of field
 * values. The collection overloads mirror the solid-recipe, ingredient and copy overloads and
 * return a List, and one more takes a ColorantSet in place of an ingredient collection.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Produce.Cq.Entities.Common;
using Selratia.Produce.Cq.Entities.Sample;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Interfaces.Factory
{
    public interface IJobRecipeIngredientFactory
    {
        JobRecipeIngredient CreateSolvent(double amount, VISCOSITY_UNIT viscosityUnit, string solventName);
        JobRecipeIngredient Create(CQSolidRecipe solidRecipe, AmountType amountType);
        /// <summary>
        /// Cost and strength share the Ingredient_UserGroup_Price type, so passing them in swapped
        /// order still compiles and only argument order tells them apart.
        /// </summary>
        JobRecipeIngredient Create(CQFormulationParameters formulationParameters, Ingredient ingredient, Ingredient_UserGroup_Price cost, Ingredient_UserGroup_Price strength);

        JobRecipeIngredient Create(JobRecipeIngredient jobRecipeIngredient);
        /// <summary>
        /// Every field is a positional argument and many share the double type, so named arguments
        /// keep values such as ingredientConc and inkConc from being swapped unnoticed.
        /// </summary>
        JobRecipeIngredient Create(
            Guid ingredientOid,
            string ingredientName,
            string colorPreview,
            IngredientType ingredientType,
            ColorGroup ingredientColorGroup,
            double gravimetricContent,
            int sequence,
            EXPERTSYSTEM_RATING expertRating,
            double ingredientBindConc,
            double ingredientConc,
            double ingredientDensity,
            double viscosity,
            double solvConc,
            double inkConc,
            VISCOSITY_UNIT viscosityUnit,
            bool isFixed,
            decimal ingredientPrice,
            string productCode,
            string lotNo,
            string comment,
            double concentrationFactor,
            double heavyInkViscosity,
            double inkPasteConc,
            double inkTechBinderConc
            );

        List<JobRecipeIngredient> Create(ICollection<JobRecipeIngredient> jobRecipeIngredients);
        List<JobRecipeIngredient> Create(ICollection<CQSolidRecipe> solidRecipes, AmountType amountType);
        /// <summary>
        /// Ingredients arrive as a collection while costs and strengths arrive as indexed lists.
        /// </summary>
        List<JobRecipeIngredient> Create(CQFormulationParameters formulationParameters, ICollection<Ingredient> ingredients,
            IList<Ingredient_UserGroup_Price> costs, IList<Ingredient_UserGroup_Price> strengths);
        List<JobRecipeIngredient> Create(CQFormulationParameters formulationParameters, ColorantSet colorantSet,
            IList<Ingredient_UserGroup_Price> costs, IList<Ingredient_UserGroup_Price> strengths);
    }
}
