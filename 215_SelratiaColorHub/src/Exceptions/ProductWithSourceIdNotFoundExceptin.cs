/*
 * Not-found error that takes the product source id as a string and puts it into the message as
 * given.
 */
namespace Selratia.ColorHub.Exceptions;

public class ProductWithSourceIdNotFoundExceptin : NotFoundException
{
    public ProductWithSourceIdNotFoundExceptin(string productSourceid) : base("Product with source id " + productSourceid + " was not found in the database.")
    {
    }
}
