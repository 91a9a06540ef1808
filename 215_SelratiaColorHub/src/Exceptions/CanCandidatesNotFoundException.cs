/*
 * Not-found exception with a fixed message, raised when a product has no can candidates.
 */
namespace Selratia.ColorHub.Exceptions;

public class CanCandidatesNotFoundException : NotFoundException
{
	public CanCandidatesNotFoundException()
		: base("No can candidates found for product")
	{
	}
}
