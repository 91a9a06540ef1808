/*
 * Bad-request error for a colour assignment, passing the caller's message through unchanged.
 */
namespace Selratia.ColorHub.Exceptions;

public class InvalidColorAssignment : BadRequestException
{
    public InvalidColorAssignment(string message) : base(message)
    {
    }
}
