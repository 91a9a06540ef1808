/*
 * User-facing error whose Reason is exactly the string given at construction.
 */
namespace Selratia.Domain.Exceptions;

public class CustomUserFriendlyException(string reason) : UserFriendlyException
{
    public override string Reason { get; } = reason;
}
