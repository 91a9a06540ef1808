/*
 * User-facing error whose Reason is a fixed localized text, set once in the constructor.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class UndefinedJobTypeException : UserFriendlyException
{
    public UndefinedJobTypeException()
    {
        Reason = LiteralsResx.UndefinedJobType;
    }
    
    public override string Reason { get; }
}
