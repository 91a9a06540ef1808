/*
 * Capability interfaces for folders: copy, delete with progress, clipboard copies for each folder
 * kind, file export and paste. Each method takes callbacks so the caller answers questions and
 * handles errors.
 */
using System;
using Selratia.Library.Backend.Abstractions.Enums;

namespace Selratia.Library.Backend.Abstractions.Interfaces;

public interface IFolderDsCopy
{
    string? Copy(Guid folderOid, OverrideFatalError overrideFatalError);
}

public interface IFolderDsDelete
{
    /// <summary>
    /// Progress reporting is optional since fireProgressChanged may be null, but the cancellation
    /// check and progress reset callbacks are required.
    /// </summary>
    bool Delete(Guid folderOid, OverrideFatalError overrideFatalError, FireProgressChanged? fireProgressChanged, CheckCancellationPending checkCancellationPending, ResetProgressInfo resetProgressInfo);
}

public interface IFolderDsExportToClipboard
{
    string? CopyReportTemplateFolder(Guid folderOid);
    
    string? CopyTemplateFolder(Guid folderOid);

    string? CopyRecipeFolder(Guid folderOid, OverrideErrorOrWarning overrideErrorOrWarning);

    string? CopyQcJobFolder(Guid folderOid);
    
    /// <summary>
    /// Takes the folder kind explicitly, so one method serves all sample folder types.
    /// </summary>
    string? CopySampleFolder(Guid folderOid, FolderTypeDtoEnum folderType, OverrideErrorOrWarning overrideErrorOrWarning);
}

public interface IFolderDsExportToFile
{
    string? ExportFolder(Guid folderOid, FolderTypeDtoEnum folderType, OverrideErrorOrWarning overrideErrorOrWarning);
}

public interface IFolderDsPaste
{
    /// <summary>
    /// Takes separate callbacks for renaming duplicates, updates, yes/no questions and fatal
    /// errors; the cleanup callback is optional.
    /// </summary>
    Guid Paste(string sampleXmlStringified, 
        Guid folderOid, 
        OverrideCancelAllRenameQuestionSaveAnswer overrideCancelRenameQuestion,
        OverrideFatalError overrideFatalError,
        OverrideYesAllYesNoQuestionSaveAnswer overrideUpdate,
        OverrideYesNoQuestion overrideYesNoQuestion,
        DeleteCleanUp? deleteCleanUp);
}

/// <summary>
/// Copies a recipe template folder, kept apart from the general folder clipboard interface.
/// </summary>
public interface IFolderRecipeDsExportToClipboard
{
    string? CopyTemplateFolder(Guid folderOid);
}
