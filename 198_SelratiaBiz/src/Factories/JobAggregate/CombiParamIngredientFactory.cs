/*
 * Builds combinatorics-parameter Ingredient entities in three ways: by copying an existing one, by
 * converting a solid recipe or colorant-set ingredient, or from fixed presets for solvent and
 * technical binder. Every path ends in the overload taking an integer group id. That overload
 * takes a fresh instance from the inherited parameterless Create and assigns each property in
 * turn. The IngredientGroup overloads only unwrap IngredientGroupId before delegating, so the
 * group entity itself is never stored on the ingredient. The preset and conversion paths share
 * fallback values: a price of 0.1, concentration limits of 0 to 100, and all three pot flags off.
 */
using System;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Framework.Architecture;
using Selratia.Localization.Abstractions;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Ingredient = Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob.Ingredient;

namespace Selratia.Biz.Factories.JobAggregate
{
	public class CombiParamIngredientFactory : EntityFactoryBase<Ingredient>, ICombiParamIngredientFactory
	{
		/// <summary>
		/// Copies every property of the given ingredient into a new instance. The two nullable
		/// source values are flattened: a null InStockAmount becomes 0 and a null
		/// FixFormulationConcentration becomes false.
		/// </summary>
		public Ingredient Create(Ingredient combiParamIngredient)
		{
			Check.ArgumentNullCheck(combiParamIngredient, nameof(combiParamIngredient), nameof(Create));

			return Create(
				combiParamIngredient.IngredientGroupId,
				combiParamIngredient.IngredientOid,
				combiParamIngredient.IngredientType,
				combiParamIngredient.Name,
				combiParamIngredient.ColorGroup,
				combiParamIngredient.DisplayColorOverWhiteBlack,
				combiParamIngredient.Price,
				combiParamIngredient.InCalculation,
				combiParamIngredient.Mandatory,
				combiParamIngredient.LowConcLimit,
				combiParamIngredient.UpperConcLimit,
				combiParamIngredient.Pot1,
				combiParamIngredient.Pot2,
				combiParamIngredient.Pot3,
				combiParamIngredient.Fix,
				combiParamIngredient.FixConc,
				combiParamIngredient.InStockAmount ?? default(double),
				combiParamIngredient.PasteConcentration,
				combiParamIngredient.FormulationConcentration,
				combiParamIngredient.Density,
				combiParamIngredient.HeavyInkAmount,
				combiParamIngredient.PasteInkAmount,
				combiParamIngredient.Sequence,
				combiParamIngredient.PrInkAmount,
				combiParamIngredient.UseLeftoverAsColorant,
				combiParamIngredient.FixFormulationConcentration ?? default(bool));
		}

		/// <summary>
		/// Builds the solvent row for a group. Its id, type and localized name come from constants,
		/// and it sits at sequence 120. It is in calculation but not mandatory, and it is not
		/// fixed. The concentration argument fills FixConc, while FormulationConcentration and the
		/// heavy, paste and print-ready amounts come straight from the caller. Stock amount and
		/// paste concentration are 0, and density is 1.
		/// </summary>
		public Ingredient CreateSolvent(
			IngredientGroup ingredientGroup,
			double concentration,
			double formulationConcentration,
			double heavyInkAmount,
			double pasteInkAmount,
			double printReadyInkAmount)
		{
			return Create(
				ingredientGroup,
				INGREDIENT_GUID.SOLVENT_OID,
				IngredientType.Solvent,
				LiteralsResx.SOLVENT,
				ColorGroup.None,
				string.Empty,
				0.1m,
				true,
				false,
				0,
				100,
				false,
				false,
				false,
				false,
				concentration,
				0,
				0,
				formulationConcentration,
				1,
				heavyInkAmount,
				pasteInkAmount,
				120,
				printReadyInkAmount,
				false,
				false);
		}

		/// <summary>
		/// Same preset as CreateSolvent except for the technical-binder id, type and localized
		/// name. The two methods share every other literal, so they stay identical only if both are
		/// edited together.
		/// </summary>
		public Ingredient CreateTechnicalBinder(
			IngredientGroup ingredientGroup,
			double concentration,
			double formulationConcentration,
			double heavyInkAmount,
			double pasteInkAmount,
			double printReadyInkAmount)
		{
			return Create(
				ingredientGroup,
				INGREDIENT_GUID.TECHNICAL_BINDER_OID,
				IngredientType.TechBinder,
				LiteralsResx.TECHNICAL_BINDER,
				ColorGroup.None,
				string.Empty,
				0.1m,
				true,
				false,
				0,
				100,
				false,
				false,
				false,
				false,
				concentration,
				0,
				0,
				formulationConcentration,
				1,
				heavyInkAmount,
				pasteInkAmount,
				120,
				printReadyInkAmount,
				false,
				false);
		}

        /// <summary>
        /// Converts a solid recipe entry. FormulationConcentration takes the Adjusted amount, and
        /// the three ink amounts take the HeavyInk, PasteInk and PrintReadyInk amounts. Fix state,
        /// fixed concentration, fix-formulation flag, density and color group come from the
        /// recipe's helper methods. A null IngredientPrice falls back to 0.1. The Sequence written
        /// is the recipe's own Sequence property.
        /// </summary>
        public Ingredient Create(
            IngredientGroup ingredientGroup,
            SolidRecipe solidRecipe,
            int sequence)
        {
            return Create(
                ingredientGroup,
                solidRecipe.IngredientOid,
                solidRecipe.IngredientType,
                solidRecipe.IngredientName,
                solidRecipe.GetIngredientColorGroup(),
                solidRecipe.ColorPreview,
                solidRecipe.IngredientPrice ?? 0.1m,
                true,
                false,
                0,
                100,
                false,
                false,
                false,
                solidRecipe.GetIsFixedOrDefault(),
                solidRecipe.GetFixedConcentrationOrDefault(),
                0,
                0,
                solidRecipe.GetAmount(AmountTypeEnum.Adjusted),
                solidRecipe.GetIngredientDensityOrDefault(),
                solidRecipe.GetAmount(AmountTypeEnum.HeavyInk),
                solidRecipe.GetAmount(AmountTypeEnum.PasteInk),
                solidRecipe.Sequence,
                solidRecipe.GetAmount(AmountTypeEnum.PrintReadyInk),
                false,
                solidRecipe.GetFixFormulationConcentration());
        }

        /// <summary>
        /// Converts a colorant-set ingredient into an unfixed row with every amount and
        /// concentration at 0, ordered by the caller's sequence. Nullable fields fall back: a null
        /// GlobalPrice gives 0.1, a null MinConc gives 0, a null MaxConc gives 100 and a null
        /// Density gives 1. A MinConc of 5 passes through unchanged.
        /// </summary>
        public Ingredient Create(
            IngredientGroup ingredientGroup,
            Selratia.Domain.DbEntities.ColorantSetAggregate.Ingredient ingredient,
            int sequence)
        {
            return Create(
                ingredientGroup,
                ingredient.Oid,
                ingredient.IngredientType,
                ingredient.Name,
                ingredient.GetColorGroupOrDefault(),
                ingredient.DisplayColorOverWhiteBlack,
                ingredient.GlobalPrice ?? 0.1m,
                true,
                false,
                ingredient.MinConc ?? 0,
                ingredient.MaxConc ?? 100,
                false,
                false,
                false,
                false,
                0,
                0,
                0,
                0,
                ingredient.Density ?? 1,
                0,
                0,
                sequence,
                0,
                false,
                false);
        }

        /// <summary>
        /// Unwraps the group to its IngredientGroupId. The group is dereferenced without a check,
        /// so a null group throws NullReferenceException here rather than failing an argument
        /// check.
        /// </summary>
        public Ingredient Create(
			IngredientGroup ingredientGroup,
			Guid ingredientOid,
			IngredientType ingredientType,
			string ingredientName,
			ColorGroup ingredientColorGroup,
			string colorPreview,
			decimal price,
			bool inCalculation,
			bool mandatory,
			double lowConcLimit,
			double upperConcLimit,
			bool pot1,
			bool pot2,
			bool pot3,
			bool fix,
			double fixConc,
			double inStockAmount,
			double pasteConcentration,
			double formulationConcentration,
			double density,
			double heavyInkAmount,
			double pasteInkAmount,
			int sequence,
			double prInkAmount,
			bool useLeftoverAsColorant,
			bool fixFormulationConcentration)
		{
			return Create(
				ingredientGroup.IngredientGroupId,
				ingredientOid,
				ingredientType,
				ingredientName,
				ingredientColorGroup,
				colorPreview,
				price,
				inCalculation,
				mandatory,
				lowConcLimit,
				upperConcLimit,
				pot1,
				pot2,
				pot3,
				fix,
				fixConc,
				inStockAmount,
				pasteConcentration,
				formulationConcentration,
				density,
				heavyInkAmount,
				pasteInkAmount,
				sequence,
				prInkAmount,
				useLeftoverAsColorant,
				fixFormulationConcentration);
		}

		/// <summary>
		/// Every other path reaches this overload. It obtains a new instance from the inherited
		/// parameterless Create and assigns all arguments one to one, with no validation or
		/// clamping. For example, a lowConcLimit of 80 with an upperConcLimit of 20 is stored
		/// exactly as given.
		/// </summary>
		public Ingredient Create(
			int ingredientGroupId,
			Guid ingredientOid,
			IngredientType ingredientType,
			string ingredientName,
			ColorGroup ingredientColorGroup,
			string colorPreview,
			decimal price,
			bool inCalculation,
			bool mandatory,
			double lowConcLimit,
			double upperConcLimit,
			bool pot1,
			bool pot2,
			bool pot3,
			bool fix,
			double fixConc,
			double inStockAmount,
			double pasteConcentration,
			double formulationConcentration,
			double density,
			double heavyInkAmount,
			double pasteInkAmount,
			int sequence,
			double prInkAmount,
			bool useLeftoverAsColorant,
			bool fixFormulationConcentration)
		{
			var result = Create();

			result.IngredientGroupId = ingredientGroupId;
			result.IngredientOid = ingredientOid;
			result.IngredientType = ingredientType;
			result.Name = ingredientName;
			result.ColorGroup = ingredientColorGroup;
			result.DisplayColorOverWhiteBlack = colorPreview;
			result.Price = price;
			result.InCalculation = inCalculation;
			result.Mandatory = mandatory;
			result.LowConcLimit = lowConcLimit;
			result.UpperConcLimit = upperConcLimit;
			result.Pot1 = pot1;
			result.Pot2 = pot2;
			result.Pot3 = pot3;
			result.Fix = fix;
			result.FixConc = fixConc;
			result.InStockAmount = inStockAmount;
			result.PasteConcentration = pasteConcentration;
			result.FormulationConcentration = formulationConcentration;
			result.Density = density;
			result.HeavyInkAmount = heavyInkAmount;
			result.PasteInkAmount = pasteInkAmount;
			result.Sequence = sequence;
			result.PrInkAmount = prInkAmount;
			result.UseLeftoverAsColorant = useLeftoverAsColorant;
			result.FixFormulationConcentration = fixFormulationConcentration;

			return result;
		}

		/// <summary>
		/// Returns a base-factory instance with no property assigned, unlike every other method
		/// here.
		/// </summary>
		public Ingredient CreateEmpty() => Create();
	}
}
