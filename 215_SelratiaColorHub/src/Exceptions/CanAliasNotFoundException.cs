/*
 * Not-found exception with a fixed message, raised when a can alias is undefined.
 */
namespace Selratia.ColorHub.Exceptions;

public class CanAliasNotFoundException : NotFoundException
{
	public CanAliasNotFoundException()
		: base("The selected can alias is not defined in the Color Hub")
	{
	}
}
