/*
 * Bad-request error with a fixed message about a missing fast track collection.
 */
namespace Selratia.ColorHub.Exceptions;

public class NoFastTrackCollectionDefinedException : BadRequestException
{
    public NoFastTrackCollectionDefinedException() : base("No fast track collection was defined.")
    {
    }
}
