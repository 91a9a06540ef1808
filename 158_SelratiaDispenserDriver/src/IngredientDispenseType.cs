using Selratia.Domain.Constants;

namespace Selratia.Dispenser.Driver
{
	/// <summary>
	/// How the DRADETEC driver treats a dispenser ingredient (DispenserIngredient.IngredientDispenseType,
	/// stored as INGREDIENT_DISPENSE_TYPE): Regular ingredients are dispensed by the machine, Dummy ones
	/// are never dispensed by it and leave no remainder.
	/// </summary>
	public enum IngredientDispenseType
	{
		Regular = INGREDIENT_DISPENSE_TYPE.AUTOMATICALLY_DISPENSE,
		Dummy = INGREDIENT_DISPENSE_TYPE.CANNOT_DISPENSE
	}
}
