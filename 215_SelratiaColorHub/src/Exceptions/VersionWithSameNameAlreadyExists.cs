/*
 * Bad-request error for a version whose name is already taken, with a message from the caller.
 */
namespace Selratia.ColorHub.Exceptions
{
    public class VersionWithSameNameAlreadyExists : BadRequestException
    {
        public VersionWithSameNameAlreadyExists(string message) : base(message)
        {
        }
    }
}
