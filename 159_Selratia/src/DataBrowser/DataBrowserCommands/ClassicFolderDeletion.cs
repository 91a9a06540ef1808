/*
 * Deletes a folder without showing any dialog. It loads every folder of the given type into a
 * FolderBO and checks that the target is among them. It then runs CommandFolderDelete with
 * callbacks that answer Yes to every question, do nothing for the second callback and rethrow any
 * error. The work runs synchronously, and its result is wrapped in an already completed task.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Library.Backend.Abstractions.Interfaces;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class ClassicFolderDeletion : IClassicFolderDeletion
    {
        public Task<bool> DeleteAsync(Guid folderOid, FolderType folderType, CancellationToken ct = default)
        {
            var commandFolderDelete = new CommandFolderDelete("delete");

            var bo = new FolderBO();

            using (var folderDo = new FolderDO())
            {
                folderDo.GetFolders(bo, folderType);
            }

            // SingleOrDefault also throws if two loaded rows share the OID. A folder that is
            // missing ends here with an exception and never reaches the delete command.
            if (bo.Folder.SingleOrDefault(f => f.Folder_OID == folderOid) is null)
            {
                throw new Exception($"Could not get folder '{folderOid}' to delete.");
            }

            return Task.FromResult(commandFolderDelete.Execute(
                (int)folderType.Enum,
                folderOid,
                bo,
                null,
                _ => new OverrideTuple(ButtonAnswerEnum.Yes),
                _ => { },
                exception => throw exception));
        }
    }
}
