/*
 * Static entry point over FolderDO for loading, saving and deleting folders. Most methods create a
 * fresh FolderDO inside a using scope, let it fill a new FolderBO or FolderDS, and return that
 * object, so calls share no state. SaveFolders has a fallback: if the plain save raises a
 * SqlException, it removes the results of deleted folders first and then saves the folders again
 * in one transaction, which it commits at the end. IsThereAlreadySuchAFolder and
 * GetQcJobInFoldersAndSubfolders combine several loads to answer a question about a folder level
 * or a subtree.
 */
using System.Collections.Generic;
using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using System;
using System.Data;
using log4net;

namespace Selratia.Data.DataBrowser
{
    public static class Folders
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Folders));

        /// <summary>
        /// Gets all folders of a given type.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <param name="checkForUpdate">Not evaluated.</param>
        /// <returns>FolderBO with the filled folder table</returns>
        public static FolderBO GetFolders(FolderType folderType, bool checkForUpdate)
        {
            var folderBo = new FolderBO();
            using var folderDo = new FolderDO();
            folderDo.GetFolders(folderBo, folderType);
            return folderBo;
        }

        /// <summary>
        /// Load a collection a folders with a given type
        /// </summary>
        /// <param name="folderTypes">Type of the folders</param>
        /// <returns>FolderDs</returns>
        public static FolderBO GetFolders(ICollection<FolderType> folderTypes)
        {
            var folderBo = new FolderBO();
            using var folderDo = new FolderDO();

            folderDo.GetFolders(folderBo, folderTypes);
            return folderBo;
        }

        /// <summary>
        /// Load a folders with a given oid
        /// </summary>
        /// <param name="folderOid">Oid of the folder</param>
        /// <returns>FolderDs</returns>
        public static FolderBO GetFolder(Guid folderOid)
        {
            var folderBo = new FolderBO();
            using var folderDo = new FolderDO();

            folderDo.GetFolders(folderBo, folderOid);
            return folderBo;
        }

        /// <summary>
        /// Gets the child folders.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <param name="parentFolderOid">The parent folder oid.</param>
        /// <returns></returns>
        public static FolderDS GetChildFolders(FolderType folderType, Guid parentFolderOid)
        {
            // Passes withUserGroupCheck as true, so this overload always asks for the user group
            // check.
            return GetChildFolders(folderType, parentFolderOid, true);
        }

        /// <summary>
        /// Gets the child folders.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <param name="parentFolderOid">The parent folder oid.</param>
        /// <param name="withUserGroupCheck">check for user group</param>
        /// <returns></returns>
        public static FolderBO GetChildFolders(FolderType folderType, Guid parentFolderOid, bool withUserGroupCheck)
        {
            var folderBo = new FolderBO();
            using var folderDo = new FolderDO();
            folderDo.GetFolders(parentFolderOid, folderBo, withUserGroupCheck, folderType);
            return folderBo;
        }

        /// <summary>
        /// Gets all the child folders for the for the given folder of type Qcjob
        /// </summary>
        /// <param name="parentFolderOid">folder from where the subfolders are</param>
        /// <param name="withUserGroupCheck">perform usergroup check</param>
        /// <returns></returns>
        public static FolderDS GetQcJobInFoldersAndSubfolders(Guid parentFolderOid, bool withUserGroupCheck)
        {
            var folderDsReturnValue = new FolderDS();
            var dataFolderDo = new FolderDO();
            var dataSetAllFolder = new FolderDS();

            // Loads every QC job folder, then SelectFolderWithChildFolder narrows the set to the
            // parent folder and its child folders; the loop below works only on that subtree.
            dataFolderDo.GetFolders(dataSetAllFolder, FolderType.QcJobFolder);
            dataSetAllFolder = FolderBO.SelectFolderWithChildFolder(dataSetAllFolder, parentFolderOid);

            ISet<Guid> hashset = new HashSet<Guid>();
            foreach (FolderDS.FolderRow row in dataSetAllFolder.Folder)
            {
                hashset.Add(row.Folder_OID);
                // Every call fills the same folderDsReturnValue, and that dataset is what the
                // method returns.
                dataFolderDo.GetFolders(row.Folder_OID, folderDsReturnValue, withUserGroupCheck, FolderType.QcJob);
            }

            return folderDsReturnValue;
        }

        /// <summary>
        /// Marks as deleted each UserGroup_Folder row whose ColibriUserGroup_OID is not among the
        /// user groups loaded into userGroupDs. Only folderDs changes here; the dataset must be
        /// saved to persist this.
        /// </summary>
        public static void CheckAndCorrectUserGroups(FolderDS folderDs)
        {
            var userGroupDo = new UserGroupDO();
            var userGroupDs = new UserGroupDS();
            userGroupDo.GetUserGroups(userGroupDs);
            // Walking backwards keeps the remaining indexes valid, because Delete on a row that
            // was added and never accepted removes it from the table at once and would shift later
            // rows in a forward loop.
            for (var i = folderDs.UserGroup_Folder.Count - 1; i >= 0; i--) //delete from end to begining
            {
                FolderDS.UserGroup_FolderRow ug = folderDs.UserGroup_Folder[i];
                // Rows already marked deleted are skipped, since reading a column of a deleted row
                // throws.
                if ((ug.RowState != DataRowState.Deleted) && (userGroupDs.ColibriUserGroup.FindByColibriUserGroup_OID(ug.ColibriUserGroup_OID) == null))
                    ug.Delete();
            }
        }

        /// <summary>
        /// Only a SqlException switches to the fallback path below; any other exception propagates
        /// to the caller.
        /// </summary>
        public static void SaveFolders(FolderDS folderDs)
        {
            try
            {
                using var folderDo = new FolderDO();
                folderDo.SaveFolders(folderDs);
            }
            catch (Microsoft.Data.SqlClient.SqlException e)
            {
                Log.Info(e.Message + " ==> Try it differently!");
                IClassicTransaction tran = null;
                var folderResultDo = new ResultDO();
                foreach (FolderDS.FolderRow folderRow in folderDs.Folder)
                {
                    if (folderRow.RowState == DataRowState.Deleted)
                    {
                        // A deleted row keeps only its original version, so the key must be read
                        // with DataRowVersion.Original.
                        var folderOid = (Guid)folderRow["Folder_OID", DataRowVersion.Original];
                        var resultsDs = new ResultDS();
                        folderResultDo.GetAllResultsByFolder(folderOid, resultsDs);

                        // tran starts as null and is passed by ref, so these calls can set it and
                        // the folder save below shares it.
                        folderResultDo.HardcoreDeleteAllResults(resultsDs, ref tran);
                    }
                }
                using (var firstFolder = new FolderDO())
                {
                    firstFolder.SaveFolders(folderDs, ref tran);
                }

                // Commits only when a transaction was set by the calls above.
                if (tran != null) tran.Commit();
            }
        }

        /// <summary>
        /// The transaction is neither committed nor disposed here; the caller owns it.
        /// </summary>
        public static void SaveFolders(FolderDS folderDs, ref IClassicTransaction tran)
        {
            var folderDo = new FolderDO();
            folderDo.SaveFolders(folderDs, ref tran);
        }

        public static void DeleteQcJobFolderTree(Guid rootFolderOid)
        {
            using var folderDo = new FolderDO();
            folderDo.DeleteQcJobFolderTree(rootFolderOid);
        }

        public static void GetFolderResultToDelete(ResultDS resDelDs, Guid guid)
        {
            using var folderDo = new FolderDO();
            folderDo.GetFolderResultsToDelete(resDelDs, guid);
        }

        public static void GetFolderSampleToDelete(SampleDS samDelDs, Guid guid)
        {
            using var folderDo = new FolderDO();
            folderDo.GetFolderSampleToDelete(samDelDs, guid);
        }

        public static bool IsThereAlreadySuchAFolder(FolderDS.FolderRow folderRow, string name)
        {
            using var folderDo = new FolderDO();
            var folderDs = new FolderDS();
            // Top level folders are compared with folders whose parent is Guid.Empty, others with
            // their siblings under Parent_Folder_OID, limited to the same folder type and loaded
            // without the user group check.
            folderDo.GetFolders(folderRow.IsTopLevelFolder() ? Guid.Empty : folderRow.Parent_Folder_OID, folderDs, false, FolderType.GetFolderType(folderRow.FolderType));
            foreach (FolderDS.FolderRow folder in folderDs.Folder)
            {
                // Exact, case-sensitive match: 'Data' and 'data' count as different names. A
                // stored folder with this name makes the result true, including the row's own
                // stored version.
                if (folder.Name == name)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
