/*
 * Adds setters for the ingredient name and the product code to the slim read-only recipe.
 */
namespace Selratia.Domain.Interfaces.Domain
{
    public interface ISlimSolidRecipe: ISlimReadonlySolidRecipe
    {
        void SetIngredientName(string newIngredientName);
        void SetProductCode(string newProductCode);
    }
}
