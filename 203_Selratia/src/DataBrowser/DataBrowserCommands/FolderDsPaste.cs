/*
 * Pastes clipboard folder data under an existing folder. It loads the target folder and works out
 * its folder type, whether it is that type's root folder, and the type's key string. It then
 * passes all of these, with the question and error callbacks, to FolderDsPasteInternal.PasteFolder
 * and returns the OID of the folder row that PasteFolder gives back.
 */
using Selratia.Biz.Datasets;
using Selratia.Framework.Architecture;
using Selratia.Library.Backend.Abstractions.Interfaces;
using System;
using System.Linq;
using Selratia.BusinessLayer;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Localization.Abstractions;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class FolderDsPaste : IFolderDsPaste
    {
        public Guid Paste(string sampleXmlStringified, Guid folderOid, OverrideCancelAllRenameQuestionSaveAnswer overrideCancelRenameQuestion,
            OverrideFatalError overrideFatalError, OverrideYesAllYesNoQuestionSaveAnswer overrideUpdate, OverrideYesNoQuestion overrideYesNoQuestion,
            DeleteCleanUp deleteCleanUp)
        {
            Check.ArgumentNullCheck(sampleXmlStringified, nameof(sampleXmlStringified), nameof(Paste));
            
            FolderDS folderDs = new FolderDS();

            using (FolderDO folderDo = new FolderDO())
            {
                folderDo.GetFolders(folderDs, folderOid);
            }
            
            var folderRow = folderDs.Folder.FirstOrDefault(i => i.Folder_OID == folderOid);

            // A missing target folder throws to the caller rather than going through
            // overrideFatalError.
            if (folderRow is null)
            {
                throw new Exception($"could not load folder with Oid {folderOid}");
            }

            var folderType = FolderType.GetFolderType(folderRow.FolderType);

            // Compares against the type's RootFolderOid, so a paste into the top of a folder tree
            // is flagged for PasteFolder.
            var isRootFolder = folderType.RootFolderOid == folderOid;
            string folderTitel = FolderTypeCommandMap.GetKeyString(folderType);

            var result = FolderDsPasteInternal.PasteFolder(sampleXmlStringified, folderOid, isRootFolder, folderType, folderRow, folderTitel, overrideCancelRenameQuestion, overrideFatalError, overrideUpdate, overrideYesNoQuestion, deleteCleanUp);

            return result!.Folder_OID;
        }
    }
}
