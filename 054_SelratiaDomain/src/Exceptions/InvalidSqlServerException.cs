/*
 * User-facing error whose Reason is fixed at construction by formatting the given message into a
 * localized template.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class InvalidSqlServerException : UserFriendlyException
{
    public InvalidSqlServerException(string? message)
    {
        // A null message fills the placeholder with an empty string.
        var reason = string.Format(LiteralsResx.IncompatibleSqlServerVersion0, message);
        
        Reason = reason ;
    }
    
    public override string Reason { get; }
}
