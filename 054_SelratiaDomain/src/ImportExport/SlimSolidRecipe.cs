/*
 * One ingredient line of a slim recipe, holding the ingredient's id, name and integer type, a
 * nullable formulation concentration and a product code.
 */
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Interfaces.Domain;

namespace Selratia.Domain.ImportExport;

public class SlimSolidRecipe : ModelBase, ISlimSolidRecipe
{
	public SlimSolidRecipe()
	{
	}

	public System.Guid IngredientOid { get; set; }
	public string IngredientName { get; set; }
	public double? FormulationConcentration { get; set; }
	public int IngredientType { get; set; }
	public string ProductCode { get; set; }

	/// <summary>
	/// These two methods write the same properties as the public setters, so either path gives the
	/// same result.
	/// </summary>
	public void SetIngredientName(string newIngredientName)
	{
		IngredientName = newIngredientName;
	}

	public void SetProductCode(string newProductCode)
	{
		ProductCode = newProductCode;
	}

}
