/*
 * Pastes can data from clipboard text into the target folder by passing the text, folder OID and
 * both callbacks unchanged to CommandCanPaste.Paste and returning its list of OIDs.
 */
using System;
using System.Collections.Generic;

using Selratia.Library.Backend.Abstractions.Interfaces;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CanDsPaste : ICanDsPaste
    {
        public List<Guid> Paste(
            string xmlString,
            Guid targetFolderOid,
            OverrideCancelAllRenameQuestionSaveAnswer renameDuplicateCanHandler,
            OverrideFatalError canPasteErrorHandler)
        {
            return CommandCanPaste.Paste(xmlString, targetFolderOid, renameDuplicateCanHandler, canPasteErrorHandler);
        }
    }
}
