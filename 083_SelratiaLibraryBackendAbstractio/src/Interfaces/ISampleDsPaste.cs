namespace Selratia.Library.Backend.Abstractions.Interfaces;

/// <summary>
/// Interface responsible for deserializing a sample object from XML + saving it into database
/// </summary>
public interface ISampleDsPaste
{
    /// <summary>
    /// Deserializes a sample object from XML and saves it into the database
    /// </summary>
    /// <returns>true if successfull, false if not</returns>
    bool Paste(
        string sampleXmlStringified,
        Guid? folderOid,
        OverrideYesAllYesNoQuestion overrideYesAllYesNoQuestion,
        OverrideFatalError overrideFatalError,
        OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer,
        OverrideCancelAllRenameQuestionSaveAnswer overrideCancelAllRenameQuestionSaveAnswer,
        OverrideFatalError overrideFailedCancelCallback);
}
