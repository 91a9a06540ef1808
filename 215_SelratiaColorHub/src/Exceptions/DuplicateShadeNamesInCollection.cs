/*
 * Bad-request exception that passes a caller-supplied message to its base unchanged.
 */
namespace Selratia.ColorHub.Exceptions;

public class DuplicateShadeNamesInCollection : BadRequestException
{
	public DuplicateShadeNamesInCollection(string message)
		: base(message)
	{
	}
}
