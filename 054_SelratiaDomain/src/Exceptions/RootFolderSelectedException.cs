using Selratia.Localization.Abstractions;

namespace Selratia.Domain.Exceptions;

public class RootFolderSelectedException : UserFriendlyException
{
    /// <summary>
    /// Reason is fixed translated text saying the root folder cannot be used here.
    /// </summary>
    public override string Reason => LiteralsResx.NOT_ROOT_FOLDER;
}
