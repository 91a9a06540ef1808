/*
 * Bad-request error with a fixed message about a missing fast track destination.
 */
namespace Selratia.ColorHub.Exceptions;

public class NoFastTrackDestinationDefinedException : BadRequestException
{
    public NoFastTrackDestinationDefinedException() : base("No fast track destination was defined.")
    {
    }
}
