/*
 * Not-found error with a fixed message about an undefined product alias.
 */
namespace Selratia.ColorHub.Exceptions;

public class ProductAliasNotFoundException : NotFoundException
{
    public ProductAliasNotFoundException() : base("The selected product alias is not defined in the Color Hub")
    {
    }
}
