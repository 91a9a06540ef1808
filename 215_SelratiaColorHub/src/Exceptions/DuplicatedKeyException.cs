/*
 * Bad-request exception with a fixed message for an entity that was already saved.
 */
namespace Selratia.ColorHub.Exceptions;

public class DuplicatedKeyException : BadRequestException
{
	public DuplicatedKeyException()
		: base("Entity was already added in the database")
	{
	}
}
