using Selratia.Domain.Constants;

namespace Selratia.Domain.Interfaces.Services;

/// <summary>
/// Reads and writes clipboard entries for library elements, tagged with a command type and a folder
/// type.
/// </summary>
public interface IClipboardHelper
{
    /// <summary>
    /// Use folderWrapper to wrap the element as folder content rather than as a bare element.
    /// </summary>
    void WriteToClipboard<T>(T element,
                             ClipboardCommandType commandType,
                             FolderType folderType,
                             bool folderWrapper = false);

    /// <summary>
    /// Same as the single-element overload, but writes the whole list as one clipboard entry.
    /// </summary>
    void WriteToClipboard<T>(IList<T> elementList,
                             ClipboardCommandType commandType,
                             FolderType folderType,
                             bool folderWrapper = false);

    /// <summary>
    /// Read-only overload, so callers holding an IReadOnlyCollection need not copy it to a list
    /// first.
    /// </summary>
    void WriteToClipboard<T>(IReadOnlyCollection<T> elementList,
                             ClipboardCommandType commandType,
                             FolderType folderType,
                             bool folderWrapper = false);

    /// <summary>
    /// Writes a string that is already serialized, with no command or folder metadata added.
    /// </summary>
    void WriteToClipboard(string clipboardEntry);

    /// <summary>
    /// Pastes into the folder given by folderOid. The tuple's bool reports success and its string
    /// carries the message for the user.
    /// </summary>
    Task<Tuple<bool, string>> PasteFromClipboardAsync(Guid folderOid,
                                                      ShowReplaceCloneQuestionForExistingElements showReplaceCloneQuestionForExistingElements,
                                                      FolderType folderType,
                                                      Type type,
                                                      Type contentType,
                                                      IProgress<ProgressInformation> progress,
                                                      CancellationToken cancellationToken);

    /// <summary>
    /// Returns the raw clipboard text without deserializing it.
    /// </summary>
    string GetTextFromClipboard();

    /// <summary>
    /// Checks, without pasting, whether the clipboard content fits the target folder type and data
    /// type. The tuple's string holds the reason when the paste is refused.
    /// </summary>
    Task<Tuple<bool, string>> IsPasteCmdAllowedAsync(FolderType folderType,
                                                     Type type,
                                                     Type contentType,
                                                     CancellationToken cancellationToken);

    /// <summary>
    /// Synchronous form of IsPasteCmdAllowedAsync, with the same tuple meaning.
    /// </summary>
    Tuple<bool, string> IsPasteCmdAllowed(FolderType folderType,
                                          Type type,
                                          Type contentType,
                                          CancellationToken cancellationToken);

    /// <summary>
    /// Deserializes a stringified clipboard entry into a list of T.
    /// </summary>
    IList<T> ItemListFromString<T>(string stringifiedElement);
    void ClearClipboard();

    /// <summary>
    /// Retrieve type from clipboard data.
    /// </summary>
    /// <param name="commandType">Returns the command type - cut, copy, clone</param>
    /// <param name="equalOriginDatabase">True if the data has been copied from the same databse as the current one.</param>
    /// <param name="contentDataType">If the clipboard content is a folder: the content data type, else the type of the element.</param>
    /// <param name="clipboardString">Returns the previous clipboard string.</param>
    /// <returns>An instance of the type of the clipboard data.</returns>
    Type GetTypeOfClipboardData(out ClipboardCommandType commandType, out bool
        equalOriginDatabase, out Type contentDataType, out string clipboardString);

    Type GetTypeByName(FolderType folderType, Type dataType);
    Type? GetContentTypeByFolderType(FolderType folderType);
    /// <summary>
    /// Returns null when the clipboard does not hold a readable list of doubles.
    /// </summary>
    double[]? GetDoublesFromClipboard();
}
