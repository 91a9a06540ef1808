/*
 * Clones one folder together with its child folders through CommandFolderClone. Copy loads the
 * folder by OID and works out its folder type and that type's command-map key. It narrows the
 * loaded data to the folder and its children, then passes that and the database info XML to the
 * clone command. Copy returns the command's string.
 */
using System;
using System.Linq;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Library.Backend.Abstractions.Interfaces;

// ReSharper disable once CheckNamespace
namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class FolderDsCopy : IFolderDsCopy
    {
        /// <summary>
        /// One clone command is created per FolderDsCopy and reused by every Copy call.
        /// </summary>
        private readonly CommandFolderClone commandFolderClone =  new CommandFolderClone("CommandFolderClone");
            

        public string Copy(Guid folderOid, OverrideFatalError overrideFatalError)
        {
            var folderDs = new FolderDS();
            using (var folderDo = new FolderDO())
            {
                folderDo.GetFolders(folderDs, folderOid);
            }
            // If the OID loads no matching row, Copy throws and nothing is cloned.
            var folderRow = folderDs.Folder.FirstOrDefault(i => i.Folder_OID == folderOid) ?? throw new Exception($"could not load folder with Oid {folderOid}");
            var folderType = FolderType.GetFolderType(folderRow.FolderType);
            string folderPath2 = FolderTypeCommandMap.GetKeyString(folderType);
            var folderDs2 = new FolderDS();
            using (var folderDo2 = new FolderDO())
            {
                folderDo2.GetFolders(folderDs2, folderType);
            }
            var transformedFolderDs = FolderBO.SelectFolderWithChildFolder(folderDs, folderOid);
            string xml = CommandBase.CreateDatabaseInfoDs().GetXml();

            return commandFolderClone.Execute(transformedFolderDs, folderPath2, xml, overrideFatalError);
        }
    }
}
