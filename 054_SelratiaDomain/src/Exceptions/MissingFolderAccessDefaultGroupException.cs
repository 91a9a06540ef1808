/*
 * User-facing error whose Reason is a fixed localized text about a missing default access group.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class MissingFolderAccessDefaultGroupException : UserFriendlyException
{
    public override string Reason => LiteralsResx.MissingFolderAccessDefaultGroup;
}
