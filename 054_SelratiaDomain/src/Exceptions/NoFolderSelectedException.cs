/*
 * User-facing error with a fixed localized Reason for a missing folder selection.
 */
using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class NoFolderSelectedException : UserFriendlyException
{
    public override string Reason =>  LiteralsResx.NO_FOLDER_SELECTED;
}
