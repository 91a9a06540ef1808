/*
 * Bad-request error for a colour coordinate, with a message supplied by the caller.
 */
namespace Selratia.ColorHub.Exceptions;

public class NullColorCoordinate : BadRequestException
{
    public NullColorCoordinate(string message) : base(message)
    {
    }
}
