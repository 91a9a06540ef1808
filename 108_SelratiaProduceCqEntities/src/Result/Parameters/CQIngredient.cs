/*
 * Carries the parameter values of one Color Quality ingredient row as an immutable positional
 * record. Its attribute arguments tie each parameter to a property of the ingredient model, give
 * it a compute key type, and set its display name, localization resource, data group and display
 * order from 0 to 25. Most paths read `Object.<property>` directly. The rows with a
 * `RootPropertyPath` of the ingredient OID name a computed result type, and `ColorGroup` has two
 * of these, one built on the model's `Name` and one on its `Type`. The record names itself as its
 * own compute key context provider, and only `ToString` adds behaviour.
 */
using System.ComponentModel.DataAnnotations;
using Selratia.Compute.Attributes.Abstractions;
using Selratia.Compute.Attributes.Abstractions.Interfaces.Metadata;
using Selratia.Framework.Entities.Result.Attributes;
using Selratia.Framework.Entities.Result.Attributes.Param;
using Selratia.Produce.Cq.Entities.Common.Enums;

namespace Selratia.Produce.Cq.Entities.Result.Parameters;

// Inside the namespace, so the alias wins over the namespace Selratia.Produce.Cq.Localization.
using Localization = Selratia.Produce.Cq.Localization.Localization;

/// <summary>
/// Base parameter block for one Color Quality ingredient row.
/// </summary>
/// <param name="IngredientOid">Ingredient OID.</param>
/// <param name="IngredientType">Ingredient type.</param>
/// <param name="IngredientGroupId">Ingredient group identifier.</param>
/// <param name="Name">Ingredient name.</param>
/// <param name="ColorGroup">Ingredient color group.</param>
/// <param name="DisplayColorOverWhiteBlack">Display color string over white/black.</param>
/// <param name="Price">Ingredient price.</param>
/// <param name="InCalculation">Flag indicating whether ingredient is used in calculation.</param>
/// <param name="Mandatory">Flag indicating whether ingredient is mandatory.</param>
/// <param name="LowConcLimit">Low concentration limit.</param>
/// <param name="UpperConcLimit">Upper concentration limit.</param>
/// <param name="Pot1">Flag indicating usage in pot 1.</param>
/// <param name="Pot2">Flag indicating usage in pot 2.</param>
/// <param name="Pot3">Flag indicating usage in pot 3.</param>
/// <param name="Fix">Flag indicating fixed concentration.</param>
/// <param name="FixConc">Fixed concentration value.</param>
/// <param name="InStockAmount">Available amount in stock.</param>
/// <param name="PasteConcentration">Paste concentration.</param>
/// <param name="FormulationConcentration">Formulation concentration.</param>
/// <param name="Density">Density.</param>
/// <param name="HeavyInkAmount">Heavy ink amount.</param>
/// <param name="PasteInkAmount">Paste ink amount.</param>
/// <param name="Sequence">Sequence in combination.</param>
/// <param name="PrInkAmount">PR ink amount.</param>
/// <param name="UseLeftoverAsColorant">Flag indicating whether leftover can be used as colorant.</param>
/// <param name="FixFormulationConcentration">Flag indicating whether formulation concentration is fixed.</param>
[ResultObject(ResultMessageIdentifier = "996f0a93-9353-4d78-ab48-06d4936cf1ac",
	ComputeKeyContextProvider = typeof(CQIngredient))]
public record CQIngredient(
	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}",
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(string))]
	[Display(Name = nameof(IngredientOid),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 0)]
	Guid IngredientOid,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Type)}",
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(string))]
	[Display(Name = nameof(IngredientType),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 1)]
	CQIngredientTypeEnum? IngredientType,

	[Display(Name = nameof(IngredientGroupId),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 2)]
	int IngredientGroupId,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Name)}")]
	[ComputeKeyType(typeof(string))]
	[Display(Name = nameof(Name),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 3)]
	string? Name,

	[ResultAttribute(
		 RootPropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}",
		 PropertyPath = $"{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Name)}",
		 ComputedResultType = typeof(PriteVioGroupEnum),
		 LocalizationResource = typeof(Localization))]
	[ResultAttribute(
		 RootPropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}",
		 PropertyPath = $"{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Type)}",
		 ComputedResultType = typeof(PriteVioGroupEnum),
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(string))]
	[Display(Name = nameof(ColorGroup),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 4)]
	PriteVioGroupEnum ColorGroup,

	[ResultAttribute]
	[ComputeKeyType(typeof(string))]
	[Display(Name = nameof(DisplayColorOverWhiteBlack),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 5)]
	string? DisplayColorOverWhiteBlack,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Price)}",
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(string))]
	[Display(Name = nameof(Price),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 6)]
	decimal Price,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.InCalculation)}")]
	[ComputeKeyType(typeof(bool))]
	[Display(Name = nameof(InCalculation),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 7)]
	bool InCalculation,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Mandatory)}")]
	[ComputeKeyType(typeof(bool))]
	[Display(Name = nameof(Mandatory),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 8)]
	bool Mandatory,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.LowConcLimit)}",
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(double))]
	[Display(Name = nameof(LowConcLimit),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 9)]
	double LowConcLimit,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.UpperConcLimit)}",
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(double))]
	[Display(Name = nameof(UpperConcLimit),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 10)]
	double UpperConcLimit,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Pot1)}")]
	[ComputeKeyType(typeof(bool))]
	[Display(Name = nameof(Pot1),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 11)]
	bool Pot1,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Pot2)}")]
	[ComputeKeyType(typeof(bool))]
	[Display(Name = nameof(Pot2),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 12)]
	bool Pot2,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Pot3)}")]
	[ComputeKeyType(typeof(bool))]
	[Display(Name = nameof(Pot3),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 13)]
	bool Pot3,

	[ResultAttribute(PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Fix)}")]
	[ComputeKeyType(typeof(double))]
	[Display(Name = nameof(Fix),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 14)]
	bool Fix,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Conentration)}")]
	[ComputeKeyType(typeof(double))]
	[Display(Name = nameof(FixConc),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 15)]
	double FixConc,

	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.InStockAmount)}",
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(double?))]
	[Display(Name = nameof(InStockAmount),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 16)]
	double? InStockAmount,

	[ResultAttribute(
		 RootPropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}",
		 PropertyPath = $"{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.PasteConcentration)}",
		 ComputedResultType = typeof(double),
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(double))]
	[Display(Name = nameof(PasteConcentration),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 17)]
	double PasteConcentration,

	[ResultAttribute(
		 RootPropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}",
		 PropertyPath = $"{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.FormulationConcentration)}",
		 ComputedResultType = typeof(double),
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(double))]
	[Display(Name = nameof(FormulationConcentration),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 18)]
	double FormulationConcentration,

	[ResultAttribute(
		 RootPropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}",
		 PropertyPath = $"{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.Density)}",
		 ComputedResultType = typeof(double),
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(double))]
	[Display(Name = nameof(Density),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 19)]
	double Density,

	[ResultAttribute(
		 RootPropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}",
		 PropertyPath = $"{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.HeavyInkAmount)}",
		 ComputedResultType = typeof(double),
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(double))]
	[Display(Name = nameof(HeavyInkAmount),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 20)]
	double HeavyInkAmount,

	[ResultAttribute(
		 RootPropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}",
		 PropertyPath = $"{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.PasteInkAmount)}",
		 ComputedResultType = typeof(double),
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(double))]
	[Display(Name = nameof(PasteInkAmount),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 21)]
	double PasteInkAmount,

	[ResultAttribute]
	[ComputeKeyType(typeof(int))]
	[Display(Name = nameof(Sequence),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 22)]
	int Sequence,

	[ResultAttribute(
		 RootPropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}",
		 PropertyPath = $"{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.PrInkAmount)}",
		 ComputedResultType = typeof(double),
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(double))]
	[Display(Name = nameof(PrInkAmount),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 23)]
	double PrInkAmount,

	[ColibriParam(nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.UseLeftoverAsColorant))]
	[ResultAttribute(
		 PropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.UseLeftoverAsColorant)}")]
	[ComputeKeyType(typeof(bool))]
	[Display(Name = nameof(UseLeftoverAsColorant),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 24)]
	bool UseLeftoverAsColorant,

	[ResultAttribute(
		 RootPropertyPath = $"Object.{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.IngredientOid)}",
		 PropertyPath = $"{nameof(Selratia.Produce.Cq.Entities.Common.Models.CQIngredient.FixFormulationConcentration)}",
		 ComputedResultType = typeof(bool),
		 LocalizationResource = typeof(Localization))]
	[ComputeKeyType(typeof(bool?))]
	[Display(Name = nameof(FixFormulationConcentration),
		 GroupName = Localization.Key_Name_Data_Group,
		 ResourceType = typeof(Localization),
		 Order = 25)]
	bool? FixFormulationConcentration
)
{
	/// <inheritdoc />
	public override string ToString()
	{
		// Replaces the default record printout, which would list all 26 parameters, with a short
		// pipe-separated summary of five fields in this order: `Sequence`, `Name`, `ColorGroup`,
		// `InCalculation` and `IngredientOid`. Interpolation formats each value in turn.
		// `ColorGroup` prints as its enum member name. `InCalculation` prints as `True` or
		// `False`. The Guid prints in its default hyphenated form. A null `Name` leaves an empty
		// slot between two pipes. For example, Sequence 3, Name null and InCalculation true give
		// `3||<color group>|True|<oid>`. Equality and hashing still use every parameter, so two
		// ingredients that print the same can still be unequal.
		return $"{Sequence}|{Name}|{ColorGroup}|{InCalculation}|{IngredientOid}";
	}
}
