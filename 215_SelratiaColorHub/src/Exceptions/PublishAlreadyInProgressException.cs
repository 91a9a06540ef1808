/*
 * Bad-request error for a publish that is already running, with a message from the caller.
 */
namespace Selratia.ColorHub.Exceptions;

public class PublishAlreadyInProgressException : BadRequestException
{
    public PublishAlreadyInProgressException(string message) : base(message)
    {
    }
}
