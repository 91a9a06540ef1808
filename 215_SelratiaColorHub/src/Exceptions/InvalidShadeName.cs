/*
 * Bad-request error for a shade name, with a message supplied by the caller.
 */
namespace Selratia.ColorHub.Exceptions;

public class InvalidShadeName : BadRequestException
{
    public InvalidShadeName(string message) : base(message)
    {
    }
}
