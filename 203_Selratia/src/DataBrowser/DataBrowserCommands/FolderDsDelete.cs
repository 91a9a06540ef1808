/*
 * Loads the folder to delete to find its folder type, then loads every folder of that type into a
 * FolderBO. It hands both to CommandFolderDeleteExtract.TryDelete, which does the deletion and
 * reports through the supplied delegates.
 */
using Selratia.Biz.Datasets;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Library.Backend.Abstractions.Interfaces;
using System;
using System.Linq;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class FolderDsDelete : IFolderDsDelete
    {
        public bool Delete(Guid folderOid, OverrideFatalError overrideFatalError,
            FireProgressChanged fireProgressChanged, CheckCancellationPending checkCancellationPending, 
            ResetProgressInfo resetProgressInfo)
        {
            FolderDS folderDs = new FolderDS();

            using (FolderDO folderDo = new FolderDO())
                folderDo.GetFolders(folderDs, folderOid);

            var folderRow = folderDs.Folder.FirstOrDefault(i => i.Folder_OID == folderOid);

            // An unknown folderOid throws here, before TryDelete, so overrideFatalError is not
            // called for it.
            if (folderRow is null)
            {
                throw new Exception($"could not load folder with Oid {folderOid}");
            }

            var folderType = FolderType.GetFolderType(folderRow.FolderType);
            var allFolderDs = new FolderBO();

            using (FolderDO allFolder = new FolderDO())
                allFolder.GetFolders(allFolderDs, folderType);
            

            // The cast passes the folder type's integer value, which TryDelete switches on.
            return CommandFolderDeleteExtract.TryDelete((int)folderType, folderOid, allFolderDs, overrideFatalError, fireProgressChanged, checkCancellationPending, resetProgressInfo);
        }
    }
}
