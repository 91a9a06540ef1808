/*
 * Bad-request error with a fixed message saying no fast track push option is defined.
 */
namespace Selratia.ColorHub.Exceptions;

public class NoFastTrackRecipePushOptionSelectedException : BadRequestException
{
    public NoFastTrackRecipePushOptionSelectedException() : base("No fast track push option defined.")
    {
    }
}
