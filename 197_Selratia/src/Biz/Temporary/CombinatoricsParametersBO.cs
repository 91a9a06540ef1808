using System.Data;
using System.IO;
using System.Runtime.Serialization;
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.JobAggregate;
using Selratia.Framework.SequentialGuids;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Microsoft.ApplicationBlocks.UIProcess;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Domain.DbEntities.JobAggregate.CombinatoricsParametersBlob;

namespace Selratia.Biz.Temporary;

/// <summary>
/// Combinatorics parameters that pull their compressor from the object factory, like the other
/// parameter BOs of this folder.
/// </summary>
[Serializable]
public class CombinatoricsParametersBO : CombinatoricsParametersDS
{
	[Obsolete("Obsolete")]
	public CombinatoricsParametersBO(SerializationInfo info, StreamingContext context) :
		base(ObjectFactory.Create<IStreamCompressor>(), info, context)
	{
	}

	[DInject]
	public CombinatoricsParametersBO() : base(ObjectFactory.Create<IStreamCompressor>())
	{
	}

	public CombinatoricsParametersBO(State state, string key) :
		base(ObjectFactory.Create<IStreamCompressor>(), state, key)
	{
	}

	public CombinatoricsParametersBO(string compressedData) :
		base(ObjectFactory.Create<IStreamCompressor>(), compressedData)
	{
	}

	public CombinatoricsParametersBO(CombinatoricsParametersDS combinatoricsParametersDs) :
		base(ObjectFactory.Create<IStreamCompressor>(), combinatoricsParametersDs)
	{
	}

	/// <summary>
	/// The parameters held by the XML of ToXmlString.
	/// </summary>
	public static CombinatoricsParametersBO CreateFromXMLString(string xml)
	{
		var combinatoricsParameters = new CombinatoricsParametersBO();
		combinatoricsParameters.Set(new StringReader(xml));
		return combinatoricsParameters;
	}

	/// <summary>
	/// The one row of the sum limits; an empty row is added when there is none yet.
	/// </summary>
	public SumLimitsRow SumLimit
	{
		get
		{
			if (SumLimits.Count == 0)
			{
				SumLimits.AddSumLimitsRow(SumLimits.NewSumLimitsRow());
			}

			return SumLimits[0];
		}
	}

	/// <summary>
	/// The pigment load the sum limits ask for: fixed, or a lower and upper bound; NaN for what
	/// they do not give.
	/// </summary>
	public void GetPigmentLoad(ref double pigmentLoad, ref double pigmentLoadMin, ref double pigmentLoadMax)
	{
		CombinatoricsParametersExtensions.GetPigmentLoad(this, out var lower, out var upper, out var fix);
		pigmentLoad = fix;
		pigmentLoadMin = lower;
		pigmentLoadMax = upper;
	}

	private IList<IngredientRow> LiveIngredients =>
		Ingredient.Where(r => r.RowState != DataRowState.Deleted).ToList();

	private static IList<SampleDS.SolidRecipeRow> OrderedSolidRecipes(SampleDS.SampleRow sampleRow) =>
		sampleRow.GetSolidRecipeRows().Where(r => r.RowState != DataRowState.Deleted).OrderBy(r => r.Sequence).ToList();

	private static double RecipeContent(SampleDS.SolidRecipeRow recipeRow, bool volumetric) =>
		volumetric
			? recipeRow.VolumetricContent ?? 0
			: recipeRow.IsConcentrationNull() ? 0 : recipeRow.Concentration;

	private static void TakeAmounts(IngredientRow ingredientRow, SampleDS.SolidRecipeRow recipeRow)
	{
		ingredientRow.FormulationConcentration = recipeRow.GetAmount(AmountTypeEnum.Formulation);
		ingredientRow.HeavyInkAmount = recipeRow.GetAmount(AmountTypeEnum.HeavyInk);
		ingredientRow.PasteInkAmount = recipeRow.GetAmount(AmountTypeEnum.PasteInk);
		ingredientRow.PRInkAmount = recipeRow.GetAmount(AmountTypeEnum.PrintReadyInk);
	}

	/// <summary>
	/// Takes over the amounts of the recipe of the sample: an ingredient that is not fixed gets
	/// the recipe's content (volumetric or by weight) as its concentration, every ingredient the
	/// batch amounts.
	/// </summary>
	public void InitWithConcentration(SampleDS.SampleRow sampleRow, bool volumetric)
	{
		if (sampleRow == null)
		{
			return;
		}

		Formulation.FromSolidsToVolumetricContent(sampleRow);
		foreach (var recipeRow in OrderedSolidRecipes(sampleRow))
		{
			var ingredientRow = Ingredient.FindByIngredient_OID(recipeRow.Ingredient_OID);
			if (ingredientRow == null || ingredientRow.RowState == DataRowState.Deleted)
			{
				continue;
			}

			if (!ingredientRow.IsConcentrationFixed())
			{
				ingredientRow.fixConc = RecipeContent(recipeRow, volumetric);
			}

			TakeAmounts(ingredientRow, recipeRow);
		}
	}

	/// <summary>
	/// Puts exactly the ingredients of the recipe (of the first sample) into the calculation;
	/// additives never go in. The recipe's first ingredient is moved to the front.
	/// </summary>
	public void InitInCalculationFlagsFromRecipe(SampleDS recipe)
	{
		SetAllInCalculationFlagsFalse();
		var sampleRow = recipe?.Sample.FirstOrDefault(r => r.RowState != DataRowState.Deleted);
		if (sampleRow == null)
		{
			return;
		}

		var recipeRows = OrderedSolidRecipes(sampleRow);
		foreach (var recipeRow in recipeRows)
		{
			var ingredientRow = Ingredient.FindByIngredient_OID(recipeRow.Ingredient_OID);
			if (ingredientRow != null && ingredientRow.RowState != DataRowState.Deleted && ingredientRow.IngredientType != (int)IngredientType.Additive)
			{
				ingredientRow.InCalculation = true;
			}
		}

		MoveBinderToBeginning(recipeRows);
	}

	/// <summary>
	/// Takes the recipe of the first sample over (see InitWithRecipe).
	/// </summary>
	public void InitWithRecipeDs(IndustryTypeSafe industryTypeSafe, SampleDS recipe, bool volumetric)
	{
		InitWithRecipe(industryTypeSafe, recipe?.Sample.FirstOrDefault(r => r.RowState != DataRowState.Deleted), volumetric);
	}

	/// <summary>
	/// Takes the recipe over: its ingredients (not additives) go into the calculation with their
	/// content, amounts and fix flags, all others go out; the recipe's first ingredient moves to
	/// the front. For inks, solvent and technical binder of the recipe are added when missing.
	/// Without a recipe nothing stays in calculation.
	/// </summary>
	public void InitWithRecipe(IndustryTypeSafe industryTypeSafe, SampleDS.SampleRow sampleRow, bool volumetric = false)
	{
		if (sampleRow == null)
		{
			SetAllInCalculationFlagsFalse();
			return;
		}

		Formulation.FromSolidsToVolumetricContent(sampleRow);
		var inRecipe = new HashSet<Guid>();
		var recipeRows = OrderedSolidRecipes(sampleRow);
		foreach (var recipeRow in recipeRows)
		{
			var ingredientRow = Ingredient.FindByIngredient_OID(recipeRow.Ingredient_OID);
			if (ingredientRow == null || ingredientRow.RowState == DataRowState.Deleted || ingredientRow.IngredientType == (int)IngredientType.Additive)
			{
				continue;
			}

			inRecipe.Add(ingredientRow.Ingredient_OID);
			ingredientRow.InCalculation = true;
			ingredientRow.fixConc = RecipeContent(recipeRow, volumetric);
			TakeAmounts(ingredientRow, recipeRow);
			ingredientRow.fix = recipeRow.GetIsFixedOrDefault();
			ingredientRow.FixFormulationConcentration = recipeRow.GetFixFormulationConcentration();
		}

		foreach (var ingredientRow in LiveIngredients)
		{
			if (ingredientRow.GetIsInCalculation() && !inRecipe.Contains(ingredientRow.Ingredient_OID))
			{
				ingredientRow.InCalculation = false;
			}
		}

		MoveBinderToBeginning(recipeRows);

		if (industryTypeSafe != null && industryTypeSafe.IsInkIndustry && IngredientGroup.Count > 0)
		{
			AddSolventAndTechBinder(recipeRows);
		}
	}

	/// <summary>
	/// When the recipe starts with another ingredient than the first one here, the two swap
	/// their sequence numbers.
	/// </summary>
	private void MoveBinderToBeginning(IList<SampleDS.SolidRecipeRow> recipeRows)
	{
		var ingredients = LiveIngredients;
		if (recipeRows.Count == 0 || ingredients.Count <= 1 || recipeRows[0].Ingredient_OID == ingredients[0].Ingredient_OID)
		{
			return;
		}

		var ingredientRow = Ingredient.FindByIngredient_OID(recipeRows[0].Ingredient_OID);
		if (ingredientRow != null && ingredientRow.RowState != DataRowState.Deleted && ingredientRow.Sequence != 0)
		{
			var sequence = ingredientRow.Sequence;
			ingredientRow.Sequence = ingredients[0].Sequence;
			ingredients[0].Sequence = sequence;
		}
	}

	/// <summary>
	/// Solvent and technical binder of the recipe go into the calculation with the recipe's
	/// amounts; when not here yet they are added to the last group.
	/// </summary>
	private void AddSolventAndTechBinder(IEnumerable<SampleDS.SolidRecipeRow> recipeRows)
	{
		var groupRow = IngredientGroup.LastOrDefault(g => g.RowState != DataRowState.Deleted);
		foreach (var recipeRow in recipeRows)
		{
			IngredientType ingredientType;
			if (recipeRow.Ingredient_OID == INGREDIENT_GUID.SOLVENT_OID)
			{
				ingredientType = IngredientType.Solvent;
			}
			else if (recipeRow.Ingredient_OID == INGREDIENT_GUID.TECHNICAL_BINDER_OID)
			{
				ingredientType = IngredientType.TechBinder;
			}
			else
			{
				continue;
			}

			var ingredientRow = Ingredient.FindByIngredient_OID(recipeRow.Ingredient_OID);
			if (ingredientRow == null)
			{
				ingredientRow = NewIngredientRow(recipeRow.Ingredient_OID, ingredientType, groupRow?.IngredientGroupID ?? 0,
					recipeRow.IngredientName, (int)ColorGroup.None, "", 0m, 0, 100, 100, 1, orderSolvent++);
				Ingredient.AddIngredientRow(ingredientRow);
			}

			ingredientRow.fixConc = recipeRow.IsConcentrationNull() ? 0 : recipeRow.Concentration;
			TakeAmounts(ingredientRow, recipeRow);
			ingredientRow.InCalculation = true;
		}
	}

	private IngredientRow NewIngredientRow(Guid ingredientOid, IngredientType ingredientType, int groupId, string name, int colorGroup,
		string colorPreview, decimal price, double lowConcLimit, double upperConcLimit, double pasteConcentration, double density, int sequence)
	{
		var row = Ingredient.NewIngredientRow();
		row.Ingredient_OID = ingredientOid;
		row.IngredientType = (int)ingredientType;
		row.IngredientGroupID = groupId;
		row.Name = name;
		row.ColorGroup = colorGroup;
		row.DisplayColorOverWhiteBlack = colorPreview;
		row.Price = price;
		row.InCalculation = false;
		row.Mandatory = false;
		row.LowConcLimit = lowConcLimit;
		row.UpperConcLimit = upperConcLimit;
		row.Pot1 = false;
		row.Pot2 = false;
		row.Pot3 = false;
		row.fix = false;
		row.fixConc = 0;
		row.InStockAmount = 0;
		row.PasteConcentration = pasteConcentration;
		row.FormulationConcentration = 0;
		row.Density = density;
		row.HeavyInkAmount = 0;
		row.PasteInkAmount = 0;
		row.Sequence = sequence;
		row.PRInkAmount = 0;
		row.UseLeftoverAsColorant = false;
		row.FixFormulationConcentration = false;
		return row;
	}

	/// <summary>
	/// Fills the parameters anew with the ingredients of the colorant set that may take part in
	/// a calculation.
	/// </summary>
	public void SetColorantSet(ColorantSetDS colorantSet)
	{
		if (colorantSet == null || colorantSet.Ingredient.Count == 0)
		{
			return;
		}

		Clear();
		Sort();
		foreach (var ingredient in colorantSet.Ingredient
			         .Where(i => i.RowState != DataRowState.Deleted)
			         .OrderBy(i => i.IsIngredientTypeNull() ? 0 : i.IngredientType)
			         .ThenBy(i => i.IsColorGroupNull() ? 0 : i.ColorGroup)
			         .ToList())
		{
			if (IsAllowedInCalculation(ingredient))
			{
				AddIngredient(ingredient);
			}
		}
	}

	/// <summary>
	/// Adds the ingredient of a colorant set to its group (binder, additive, black and white,
	/// colorant, effect or leftover; the group is made when missing), numbered after the others
	/// of its kind. Recommended binders and black or white colorants start in the calculation and
	/// mandatory. Ingredients of other types are not taken.
	/// </summary>
	public void AddIngredient(ColorantSetDS.IngredientRow ingredient)
	{
		var ingredientType = (IngredientType)(ingredient.IsIngredientTypeNull() ? 0 : ingredient.IngredientType);
		var colorGroup = (ColorGroup)(ingredient.IsColorGroupNull() ? 0 : ingredient.ColorGroup);
		var recommended = IsRecommended(ingredient);
		bool isDefault = false;
		int sequence;
		IngredientGroupType groupType;
		switch (ingredientType)
		{
			case IngredientType.Binder:
				groupType = IngredientGroupType.Binder;
				isDefault = recommended;
				sequence = orderBinder++;
				break;
			case IngredientType.Additive:
				groupType = IngredientGroupType.Additive;
				sequence = orderAdditive++;
				break;
			case IngredientType.Colorant:
				if (ingredient.IsColorGroupNull())
				{
					throw new Exception("colorantSetIngredientRow.ColorGroup  was null.");
				}

				if (colorGroup == ColorGroup.Black || colorGroup == ColorGroup.White)
				{
					groupType = IngredientGroupType.BlackAndWhite;
					isDefault = recommended;
					sequence = orderBlackWhite++;
				}
				else
				{
					groupType = IngredientGroupType.Colorant;
					sequence = orderColorant++;
				}

				break;
			case IngredientType.Effectpigment:
				groupType = IngredientGroupType.Effect;
				sequence = orderEffect++;
				break;
			case IngredientType.Leftover:
				groupType = IngredientGroupType.Leftover;
				sequence = orderLeftover++;
				break;
			default:
				return;
		}

		var groupId = groupType.GetId();
		if (IngredientGroup.FindByIngredientGroupID(groupId) == null)
		{
			IngredientGroup.AddIngredientGroupRow(groupId, groupType.Name);
		}

		var name = ingredient.IsTradeNameNull() || ingredient.TradeName.Length == 0 ? ingredient.Name : ingredient.TradeName;
		var price = !ingredient.IsPriceNull() ? ingredient.Price : ingredient.IsGlobalPriceNull() ? 0m : ingredient.GlobalPrice;
		var row = NewIngredientRow(ingredient.Ingredient_OID, ingredientType, groupId, name, (int)colorGroup,
			ingredient.IsDisplayColorOverWhiteBlackNull() ? "" : ingredient.DisplayColorOverWhiteBlack, price,
			ingredient.IsMinConcNull() ? 0 : ingredient.MinConc, ingredient.IsMaxConcNull() ? 100 : ingredient.MaxConc,
			ingredient.IsConcNull() ? 100 : ingredient.Conc, ingredient.IsDensityNull() ? 1 : ingredient.Density, sequence);
		row.InCalculation = isDefault;
		row.Mandatory = isDefault;
		if (!ingredient.IsProductCodeNull())
		{
			row.ProductCode = ingredient.ProductCode;
		}

		Ingredient.AddIngredientRow(row);
	}

	private static bool IsRecommended(ColorantSetDS.IngredientRow ingredient)
	{
		if (!ingredient.IsRecommendedNull())
		{
			return ingredient.Recommended;
		}

		var colorantSet = (ColorantSetDS)ingredient.Table.DataSet;
		var link = colorantSet?.ColorantSet_Ingredient.FirstOrDefault(l => l.RowState != DataRowState.Deleted && l.Ingredient_OID == ingredient.Ingredient_OID);
		return link != null && !link.IsRecommendedNull() && link.Recommended;
	}

	/// <summary>
	/// An ingredient takes part in calculations when it is approved and not hidden for the user's
	/// group.
	/// </summary>
	private static bool IsAllowedInCalculation(ColorantSetDS.IngredientRow ingredient)
	{
		if (!ingredient.IsApprovedForDALTELIXNull() && !ingredient.ApprovedForDALTELIX)
		{
			return false;
		}

		var visibility = IngredientUserGroupVisibility.FromEnumOrDefault(
			ingredient.IsVisibilityNull() ? null : (IngredientUserGroupVisibilityEnum?)ingredient.Visibility);
		return visibility != IngredientUserGroupVisibility.Hidden;
	}

	/// <summary>
	/// Brings the parameters in line with the colorant set: its new allowed ingredients are added,
	/// those it lost or no longer allows are taken out, and the others take over its name, colour
	/// group, preview colour, paste concentration, density and price. True when ingredients were
	/// added or taken out.
	/// </summary>
	public bool SolveColorantSetConflicts(ColorantSetDS colorantSet)
	{
		var changed = false;
		Sort();
		foreach (var ingredient in colorantSet.Ingredient.Where(i => i.RowState != DataRowState.Deleted).ToList())
		{
			if (Ingredient.FindByIngredient_OID(ingredient.Ingredient_OID) == null && IsAllowedInCalculation(ingredient))
			{
				var before = Ingredient.Count;
				AddIngredient(ingredient);
				changed |= Ingredient.Count != before;
			}
		}

		foreach (var ingredientRow in LiveIngredients)
		{
			var ingredient = colorantSet.Ingredient.FindByIngredient_OID(ingredientRow.Ingredient_OID);
			if (ingredient == null || ingredient.RowState == DataRowState.Deleted || !IsAllowedInCalculation(ingredient))
			{
				DeleteIngredient(Ingredient.Rows.IndexOf(ingredientRow));
				changed = true;
			}
		}

		foreach (var ingredientRow in LiveIngredients)
		{
			var ingredient = colorantSet.Ingredient.FindByIngredient_OID(ingredientRow.Ingredient_OID);
			ingredientRow.Name = ingredient.IsTradeNameNull() || ingredient.TradeName.Length == 0 ? ingredient.Name : ingredient.TradeName;
			ingredientRow.ColorGroup = ingredient.IsColorGroupNull() ? 0 : ingredient.ColorGroup;
			ingredientRow.DisplayColorOverWhiteBlack = ingredient.IsDisplayColorOverWhiteBlackNull() ? "" : ingredient.DisplayColorOverWhiteBlack;
			ingredientRow.PasteConcentration = ingredient.IsConcNull() ? 100.0 : ingredient.Conc;
			ingredientRow.Density = ingredient.IsDensityNull() ? 1.0 : ingredient.Density;
			ingredientRow.Price = !ingredient.IsPriceNull() ? ingredient.Price : ingredient.IsGlobalPriceNull() ? 0m : ingredient.GlobalPrice;
		}

		return changed;
	}

	/// <summary>
	/// Writes the ingredients in calculation as the recipe of the first sample of the given set
	/// (a predicted sample is added when it has none): in sequence order, with what the colorant
	/// set knows of them and the viscosity data closest to the formulation's viscosity. The
	/// content goes in volumetric or by weight, the other is derived. For inks the solvent is
	/// added when the recipe lacks it.
	/// </summary>
	public void ToSampleBo(SampleBO recipe, FormulationParametersDS formulationParameters, ColorantSetDS colorantSet, bool volumetric)
	{
		var sampleRow = recipe.Sample.FirstOrDefault(r => r.RowState != DataRowState.Deleted)
		                ?? recipe.AddEmptySampleRow(SAMPLE_TYPE.Predicted);
		foreach (var oldRow in sampleRow.GetSolidRecipeRows())
		{
			oldRow.Delete();
		}

		var formulation = formulationParameters.FormulationParameter[0];
		var targetViscosity = formulation.GetViscosityOrDefault();
		var viscosityUnit = formulation.GetViscosityUnitOrDefault();
		var viscosity = double.NaN;
		var solvConc = double.NaN;
		var inkConc = double.NaN;
		var unit = VISCOSITY_UNIT.mPas;
		var sequence = 1;
		foreach (var ingredient in LiveIngredients.OrderBy(i => i.Sequence))
		{
			var csIngredient = colorantSet.Ingredient.FindByIngredient_OID(ingredient.Ingredient_OID);
			if (csIngredient == null || !ingredient.GetIsInCalculation())
			{
				continue;
			}

			var viscosityRow = CalibrationSampleBO.GetClosestViscosity(csIngredient, targetViscosity, viscosityUnit);
			if (viscosityRow != null)
			{
				viscosity = viscosityRow.IsViscosityNull() ? 1 : viscosityRow.Viscosity;
				solvConc = viscosityRow.IsSolvConcNull() ? 0 : viscosityRow.SolvConc;
				inkConc = viscosityRow.IsInkConcNull() ? 100 : viscosityRow.InkConc;
				unit = viscosityRow.IsUnitNull() ? VISCOSITY_UNIT.mPas : (VISCOSITY_UNIT)viscosityRow.Unit;
			}

			var row = recipe.SolidRecipe.NewSolidRecipeRow();
			row.SolidRecipe_OID = SequentialGuidCreator.NewGuid();
			row.Sample_OID = sampleRow.Sample_OID;
			row.Sequence = sequence++;
			row.Ingredient_OID = csIngredient.Ingredient_OID;
			row.Ingredient_Type = csIngredient.IsIngredientTypeNull() ? 0 : csIngredient.IngredientType;
			row.IngredientName = csIngredient.IsTradeNameNull() || csIngredient.TradeName.Length == 0 ? csIngredient.Name : csIngredient.TradeName;
			row.FormulationConcentration = ingredient.IsFormulationConcentrationNull() ? 0 : ingredient.FormulationConcentration;
			row.FormulationConcentration_1 = 0.0;
			row.Supplier = "";
			row.ExpertRating = 0;
			row.IngredientBindConc = csIngredient.IsBindConcNull() ? 0 : csIngredient.BindConc;
			row.IngredientConc = csIngredient.IsConcNull() ? 100 : csIngredient.Conc;
			row.IngredientDensity = csIngredient.IsDensityNull() ? 1 : csIngredient.Density;
			row.HyperLink = "";
			row.PhysicalSampleConcentration = 0;
			row.Viscosity = viscosity;
			row.SolvConc = solvConc;
			row.InkConc = inkConc;
			row.Unit = (int)unit;
			row.HeavyInkViscosity = 0;
			row.PRInkAmount = ingredient.IsPRInkAmountNull() ? 0 : ingredient.PRInkAmount;
			row.PRInkAddition = 0;
			row.InkPasteConc = csIngredient.IsInkPasteConcNull() ? 100 : csIngredient.InkPasteConc;
			row.InkTechBinderConc = csIngredient.IsInkPasteConcNull() ? 0 : 100 - csIngredient.InkPasteConc;
			row.HeavyInkAmount = ingredient.IsHeavyInkAmountNull() ? 0 : ingredient.HeavyInkAmount;
			row.HeavyInkAddition = 0;
			row.PasteInkAmount = ingredient.IsPasteInkAmountNull() ? 0 : ingredient.PasteInkAmount;
			row.PasteInkAddition = 0;
			row.IsFixed = ingredient.IsConcentrationFixed();
			row.ColorIndex = csIngredient.IsColorIndexNull() ? "" : csIngredient.ColorIndex;
			row.ColorPreview = csIngredient.IsDisplayColorOverWhiteBlackNull() ? "" : csIngredient.DisplayColorOverWhiteBlack;
			row.Ingredient_ColorGroup = csIngredient.IsColorGroupNull() ? 0 : csIngredient.ColorGroup;
			row.ConcentrationFactor = csIngredient.IsConcentrationFactorNull() ? 1.0 : csIngredient.ConcentrationFactor;
			row.ProductCode = csIngredient.IsProductCodeNull() ? "" : csIngredient.ProductCode;
			row.MinimumConcentration = csIngredient.IsMinConcNull() ? 0 : csIngredient.MinConc;
			row.MaximumConcentration = csIngredient.IsMaxConcNull() ? 100 : csIngredient.MaxConc;
			row.FixedConcentration = 0;
			row.LotNo = "";
			row.Comment = "";
			row.FixFormulationConcentration = ingredient.IsIngredientFixed();
			var content = ingredient.IsfixConcNull() ? 0 : ingredient.fixConc;
			if (volumetric)
			{
				row.VolumetricContent = content;
			}
			else
			{
				row.Concentration = content;
			}

			recipe.SolidRecipe.AddSolidRecipeRow(row);
		}

		if (volumetric)
		{
			Formulation.FromVolumetricContentToSolids(sampleRow);
		}
		else
		{
			Formulation.FromSolidsToVolumetricContent(sampleRow);
		}

		sampleRow.ManuallyChanged = manuallyChanged;

		if (colorantSet.ColorantSet.Count > 0 && !colorantSet.ColorantSet[0].IsIndustry_OIDNull() &&
		    IndustryTypeSafe.FromGuid(colorantSet.ColorantSet[0].Industry_OID).IsInkIndustry)
		{
			AddSolventToRecipe(recipe, sampleRow, sequence);
		}
	}

	/// <summary>
	/// Adds the solvent to the recipe when it lacks it, with the amounts of the solvent here.
	/// </summary>
	private void AddSolventToRecipe(SampleBO recipe, SampleDS.SampleRow sampleRow, int sequence)
	{
		if (sampleRow.GetSolidRecipeRows().Any(r => r.RowState != DataRowState.Deleted && r.Ingredient_OID == INGREDIENT_GUID.SOLVENT_OID))
		{
			return;
		}

		var solvent = Ingredient.FindByIngredient_OID(INGREDIENT_GUID.SOLVENT_OID);
		var row = recipe.SolidRecipe.NewSolidRecipeRow();
		row.SolidRecipe_OID = SequentialGuidCreator.NewGuid();
		row.Sample_OID = sampleRow.Sample_OID;
		row.Sequence = sequence;
		row.Ingredient_OID = INGREDIENT_GUID.SOLVENT_OID;
		row.Ingredient_Type = (int)IngredientType.Solvent;
		row.IngredientName = solvent == null || solvent.IsNameNull() ? "" : solvent.Name;
		row.Concentration = 0;
		row.FormulationConcentration = 0;
		row.PRInkAmount = solvent == null || solvent.IsPRInkAmountNull() ? 0 : solvent.PRInkAmount;
		row.HeavyInkAmount = solvent == null || solvent.IsHeavyInkAmountNull() ? 0 : solvent.HeavyInkAmount;
		row.PasteInkAmount = solvent == null || solvent.IsPasteInkAmountNull() ? 0 : solvent.PasteInkAmount;
		recipe.SolidRecipe.AddSolidRecipeRow(row);
	}

	/// <summary>
	/// Takes over the constraints the other parameters hold for the ingredients both have: the
	/// concentration limits, the mandatory and fix flags and the fixed concentration; the
	/// in-calculation flag only when setInCalculation is set. Ingredients the other parameters
	/// do not name keep theirs.
	/// </summary>
	public void SetIngredientContraints(CombinatoricsParametersDS other, bool setInCalculation)
	{
		foreach (var ingredientRow in LiveIngredients)
		{
			var otherRow = other.Ingredient.FindByIngredient_OID(ingredientRow.Ingredient_OID);
			if (otherRow == null || otherRow.RowState == DataRowState.Deleted)
			{
				continue;
			}

			foreach (var column in new[]
			         {
				         nameof(IngredientRow.LowConcLimit), nameof(IngredientRow.UpperConcLimit), nameof(IngredientRow.Mandatory),
				         nameof(IngredientRow.fix), nameof(IngredientRow.fixConc), nameof(IngredientRow.FixFormulationConcentration)
			         })
			{
				ingredientRow[column] = otherRow[column];
			}

			if (setInCalculation)
			{
				ingredientRow[nameof(IngredientRow.InCalculation)] = otherRow[nameof(IngredientRow.InCalculation)];
			}
		}
	}

	/// <summary>
	/// Takes over the pigment load limits (the sum limits row) of the other parameters; without
	/// sum limits there nothing changes.
	/// </summary>
	public void SetPigmentLoadLimits(CombinatoricsParametersDS other)
	{
		if (other.SumLimits.Count == 0)
		{
			return;
		}

		var target = SumLimit;
		foreach (DataColumn column in SumLimits.Columns)
		{
			if (other.SumLimits.Columns.Contains(column.ColumnName))
			{
				target[column.ColumnName] = other.SumLimits[0][column.ColumnName];
			}
		}
	}

	/// <summary>
	/// True when the pigment load optimisation (the sum limits: modes and bounds) differs from
	/// the other parameters', i.e. a recalculation is needed.
	/// </summary>
	public bool PigmentLoadOptimizationDiffer(CombinatoricsParametersDS other)
	{
		if (SumLimits.Count == 0 || other.SumLimits.Count == 0)
		{
			return SumLimits.Count != other.SumLimits.Count;
		}

		var mine = SumLimits[0];
		var theirs = other.SumLimits[0];
		foreach (DataColumn column in SumLimits.Columns)
		{
			if (!other.SumLimits.Columns.Contains(column.ColumnName))
			{
				continue;
			}

			if (!Equals(mine[column.ColumnName], theirs[column.ColumnName]))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Copies the fix flags (fixed and fixed formulation concentration) of the recipe of the first
	/// sample onto the ingredients here; when the recipe names an ingredient twice its last row
	/// wins. Ingredients the recipe does not name keep their flags.
	/// </summary>
	public void CopyFixFlagsFrom(SampleDS recipe)
	{
		var sampleRow = recipe?.Sample.FirstOrDefault(r => r.RowState != DataRowState.Deleted);
		if (sampleRow == null)
		{
			return;
		}

		foreach (var recipeRow in OrderedSolidRecipes(sampleRow))
		{
			var ingredientRow = Ingredient.FindByIngredient_OID(recipeRow.Ingredient_OID);
			if (ingredientRow != null && ingredientRow.RowState != DataRowState.Deleted)
			{
				ingredientRow.fix = !recipeRow.IsIsFixedNull() && recipeRow.IsFixed;
				ingredientRow.FixFormulationConcentration = !recipeRow.IsFixFormulationConcentrationNull() && recipeRow.FixFormulationConcentration;
			}
		}
	}
}
