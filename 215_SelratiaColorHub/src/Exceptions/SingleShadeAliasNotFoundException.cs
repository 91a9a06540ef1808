/*
 * Not-found error with a fixed message about an undefined single shade alias.
 */
namespace Selratia.ColorHub.Exceptions;

public class SingleShadeAliasNotFoundException : NotFoundException
{
    public SingleShadeAliasNotFoundException() : base("The selected single shade alias is not defined in the Color Hub")
    {
    }
}
