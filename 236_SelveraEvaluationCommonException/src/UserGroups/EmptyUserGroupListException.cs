using System.Net;

namespace Selvera.Evaluation.Common.Exceptions.UserGroups;

/// <summary>
/// Reports that the user has no qualifying user group, with HTTP 400; the detail text may be null.
/// </summary>
public class EmptyUserGroupListException : DomainException
{
    public EmptyUserGroupListException(string? additionalData)
        : base(ExceptionDefinitions.EmptyUserGroupList, additionalData, HttpStatusCode.BadRequest)
    {
    }
}
