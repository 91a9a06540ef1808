/*
 * Derives from PwiException, not NotFoundException, so catch blocks for not-found errors miss it.
 */
namespace Selratia.ColorHub.Exceptions;

public class ProductNotFoundException : PwiException
{
    public ProductNotFoundException() : base("The selected product template has not yet been added to the Color Manager.")
    {
    }
}
