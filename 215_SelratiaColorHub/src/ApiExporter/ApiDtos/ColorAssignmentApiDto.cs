/*
 * Export shape for a colour assignment. It links a recipe, product and target colour and carries
 * metamerism and delta-E measures. Recipe number, colour number and product name are not in the
 * constructor; they stay at 0, 0 and null until the matching setter is called.
 */
namespace Selratia.ColorHub.ApiExporter.ApiDtos;

public class ColorAssignmentApiDto
{
	public ColorAssignmentApiDto(Guid id, Guid recipeId, Guid productId, Guid targetColorId, double metamerism, double metamerism2, double deltaE2000, double deltaE76, double deltaEcmc)
	{
		Id = id;
		RecipeId = recipeId;
		ProductId = productId;
		TargetColorId = targetColorId;
		Metamerism = metamerism;
		Metamerism2 = metamerism2;
		DeltaE2000 = deltaE2000;
		DeltaE76 = deltaE76;
		DeltaECMC = deltaEcmc;
	}

	/// <summary>
	/// Fills in the recipe number after construction.
	/// </summary>
	public void SetRecipeNumber(int number)
	{
		RecipeNumber = number;
	}

	public void SetColorNumber(int number)
	{
		ColorNumber = number;
	}

	/// <summary>
	/// Until this is called, ProductName is null.
	/// </summary>
	public void SetProductName(string name)
	{
		ProductName = name;
	}

	public Guid Id { get; }
	public Guid RecipeId { get; set; }
	public Guid ProductId { get; set; }
	public Guid TargetColorId { get; set; }
	public int RecipeNumber { get; set; }
	public int ColorNumber { get; set; }
	public string ProductName { get; set; }
	/// <summary>
	/// The metamerism values can only be changed inside this class.
	/// </summary>
	public double Metamerism { get; private set; }
	public double Metamerism2 { get; private set; }
	public double DeltaE2000 { get; set; }
	public double DeltaE76 { get; set; }
	public double DeltaECMC { get; set; }
}
