/*
 * Bad-request exception that passes a caller-supplied message straight to its base.
 */
namespace Selratia.ColorHub.Exceptions;

public class CanLinkedToPackage : BadRequestException
{
	public CanLinkedToPackage(string message)
		: base(message)
	{
	}
}
