/*
 * Capability interfaces for copying recipes to a string and pasting them back into a folder.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Library.Backend.Abstractions.Interfaces;

public interface IRecipeDsExportToClipboard
{
    /// <summary>
    /// Unlike most copy methods here, it returns a non-nullable string.
    /// </summary>
    string GetCopyString(List<Guid> oids, OverrideErrorOrWarning noPermission);
}

public interface IRecipeDsPaste
{
    bool Paste(string sampleXmlStringified, Guid folderOid, OverrideYesAllYesNoQuestionSaveAnswer overrideYesAllYesNoQuestionSaveAnswer, OverrideFatalError overrideFailedCancelCallback);
}
