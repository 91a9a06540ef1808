namespace Selratia.Library.Backend.Abstractions.Interfaces;

/// <summary>
/// Interface responsible for deserializing a report template from XML and saving it into the database.
/// </summary>
public interface IReportTemplateDsPaste
{
    /// <summary>
    /// Deserializes <paramref name="sampleXmlStringified"/> and persists the report template.
    /// </summary>
    bool Paste(
        string sampleXmlStringified,
        Guid folderOid,
        OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer,
        OverrideCancelAllRenameQuestionSaveAnswer overrideCancelAllRenameQuestionSaveAnswer,
        OverrideFatalError overrideFatalError);
}
