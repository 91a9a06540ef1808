/*
 * Declares conversion of entities to strings tagged with a clipboard command and a folder type,
 * and the reverse path. The reverse path detects a string's data type, checks whether pasting it
 * is allowed, and pastes it into a folder by oid with progress reporting and two returned flags
 * plus a string.
 */
using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Services;

public interface IEntityStringifier
{
    string GetStringifiedElement<T>(T element,
                                    ClipboardCommandType commandType,
                                    FolderType folderType,
                                    bool folderWrapper = false);

    string GetStringifiedElements<T>(IList<T> elementList,
                                     ClipboardCommandType commandType,
                                     FolderType folderType,
                                     bool folderWrapper = false);

    Task<Tuple<bool, string, bool>> PasteStringifiedElementAsync(
        Guid folderOid,
        ShowReplaceCloneQuestionForExistingElements showReplaceCloneQuestionForExistingElements,
        string stringifiedElement,
        FolderType folderType, Type type,
        Type contentType,
        IProgress<ProgressInformation> progress,
        CancellationToken cancellationToken);

    Task<Tuple<bool, string>> IsPasteCmdAllowedAsync(string stringifiedElement, FolderType folderType, Type type,
        Type contentType, CancellationToken cancellationToken);

    /// <summary>
    /// Alongside the returned type, outputs the command type, a flag for a matching origin
    /// database, and the content data type.
    /// </summary>
    Type GetTypeOfStringifiedData(string stringifiedData, out ClipboardCommandType commandType,
        out bool equalOriginDatabase, out Type contentDataType);

    Type GetTypeByName(FolderType folderType, Type dataType);
    Type GetContentTypeByFolderType(FolderType folderType);
}
