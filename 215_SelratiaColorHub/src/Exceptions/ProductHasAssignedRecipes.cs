/*
 * Bad-request error for a product that has recipes assigned, with a message from the caller.
 */
namespace Selratia.ColorHub.Exceptions;

public class ProductHasAssignedRecipes : BadRequestException
{
    public ProductHasAssignedRecipes(string message) : base(message)
    {
    }
}
