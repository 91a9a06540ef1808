/*
 * User-facing error with a fixed localized Reason for a missing folder name.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class EmptyFolderNameException : UserFriendlyException
{
    public override string Reason => LiteralsResx.FolderNameIsMissing;
}
