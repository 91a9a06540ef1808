using System;
using System.Collections.Generic;

namespace Selratia.Library.Backend.Abstractions.Interfaces;

/// <summary>
/// Called with the oid of a folder being removed during a paste.
/// </summary>
public delegate void DeleteCleanUp(Guid folderToDelete);

public delegate void FireProgressChanged(EventArgs e);

/// <summary>
/// Polled during long work; returning true asks for the work to stop.
/// </summary>
public delegate bool CheckCancellationPending();

/// <summary>
/// The data source for can's in the UI
/// </summary>
public interface ICanDsDelete
{
    /// <summary>
    /// Deletion asks the confirmation handler before removing cans and reports failures to the
    /// error handler.
    /// </summary>
    bool Delete(List<Guid> canOids, OverrideYesAllYesNoQuestion canDeleteConfirmationHandler, OverrideFatalError canDeleteErrorHandler);
}

public interface ICanDsExportToClipboard
{    
    /// <summary>
    /// Creates an xml string of the can object that can be pasted into the UI.
    /// </summary>
    /// <param name="oids">Can object</param>
    /// <param name="errorHandler">Error callback</param>
    /// <returns>can xml string or null if the xml string could not be created.</returns>
    string? Clone(List<Guid> oids, OverrideFatalError errorHandler);
}

/// <summary>
/// Name clashes go to the rename handler; cancelling there gives an empty list rather than null.
/// </summary>
public interface ICanDsPaste
{
    /// <summary>
    /// Parses a can xml string from another string and pasts it to the database.
    /// </summary>
    /// <returns>A list of pasted cans, empty list if the pasting was canceled.</returns>
    List<Guid> Paste(string xmlString, Guid targetFolderOid, OverrideCancelAllRenameQuestionSaveAnswer renameDuplicateCanHandler, OverrideFatalError canPasteErrorHandler);
}
