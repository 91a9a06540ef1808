/*
 * Reads folder trees and their user group links into a FolderDS through stored procedures, and
 * writes both tables back. The per-type GetFolders overloads go through FolderCache. A cached tree
 * is reused while its marker Guid equals the one read from the database; otherwise the tree is
 * loaded and cached under the current database marker. The multi-type overload loads every stale
 * type in one call and splits the rows per type before merging. Other overloads load by parent,
 * folder, OID list or depth without the cache. Saving first gives parentless real folders their
 * root, then updates both tables with a shared transaction handle.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Selratia.Biz.Datasets;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;

namespace Selratia.DataLayer
{
    /// <summary>
    /// Summary description for FolderDO.
    /// </summary>
    public class FolderDO : DataLayerBase
    {
        /// <summary>
        /// typeOfFolder stays unset here, so GetFolders(FolderDS) relies on the FolderType
        /// constructor.
        /// </summary>
        public FolderDO()
        {
        }

        public FolderDO(FolderType folderType)
        {
            typeOfFolder = folderType;
        }

        /// <summary>
        /// Filters by the one group id passed in and does not touch FolderCache.
        /// </summary>
        public FolderDS GetFolders(FolderDS foldersDs, FolderType folderType, Guid userGroupId)
        {
            // Wraps the group id in single quotes, the same list-style format as
            // SelratiaUserGroupList passed by the other overloads.
            var user = "'" + userGroupId + "'";

            // Both procedures get the same type and quoted id, so Folder and UserGroup_Folder are
            // filtered alike.
            var param = FillDataSetParameters.Create(foldersDs)
                .AddFillDataSetQuery(
                    new[] {foldersDs.Folder.TableName},
                    Query.Create("usp_Select_Folder_ByType_ByColibriUserGroup")
                        .AddParameter("@FolderType", (int) folderType)
                        .AddParameter("@ColibriUserGroup_OID", user))
                .AddFillDataSetQuery(
                    new[] {foldersDs.UserGroup_Folder.TableName},
                    Query.Create("usp_Select_UserGroup_Folder_ByFolderType_ByColibriUserGroup")
                        .AddParameter("@FolderType", (int) folderType)
                        .AddParameter("@ColibriUserGroup_OID", user));

            DataHelper.FillDataset(param);

            // Leaves the loaded rows Unchanged, so a later SaveFolders on this dataset writes only
            // edits made after loading.
            foldersDs.AcceptChanges();

            return foldersDs;
        }

        /// <summary>
        /// Hole mal alle Foldersbäume auf einen Rutsch
        /// </summary>
        /// <param name="folderDs"></param>
        /// <param name="folderTypes"></param>
        /// <returns></returns>
        public FolderDS GetFolders(FolderDS folderDs, ICollection<FolderType> folderTypes)
        {
            // An empty collection returns folderDs untouched; a single type goes through the
            // cached single-type overload.
            if (folderTypes.Count == 0)
                return folderDs;

            if (folderTypes.Count == 1)
            {
                FolderType folderType;
                // ICollection has no indexer, so the only element is read through the enumerator.
                using (IEnumerator<FolderType> enumerator = folderTypes.GetEnumerator())
                {
                    enumerator.MoveNext();
                    folderType = enumerator.Current;
                }

                return GetFolders(folderDs, folderType);
            }
            else
            {
                //HINT : Alle Folders aus dem Cache holen, welche noch nicht verändert wurden.
                string userGroup = DataLayerBase.SelratiaUserGroupList;

                // Init clears the cache before any entry is read if the current group list differs
                // from the one it was filled for.
                FolderCache folderCache = FolderCache.Instance;
                folderCache.Init(userGroup);

                // Keyed by the integer folder type; ends up holding, for each requested type, the
                // tree to merge, whether cached or freshly loaded.
                IDictionary<int, FolderDS> cachedFolderDss = new Dictionary<int, FolderDS>();
                // One read of all Status rows supplies most markers up front instead of one query
                // per type.
                IDictionary<FolderType.FolderTypeEnum, Guid> databaseGuids = folderCache.GetAllDatabaseGuids();
                foreach (FolderType folderType in folderTypes)
                {
                    // A type with no cached tree is skipped here and reloaded below.
                    FolderDS cachedDS = folderCache.GetFolderDs(folderType);
                    if (cachedDS != null)
                    {
                        Guid cacheGuid = folderCache.GetCacheGuid(folderType);

                        // Types the bulk read did not map get their marker by a separate query,
                        // stored so later lookups reuse it.
                        if (!databaseGuids.ContainsKey(folderType.Enum))
                        {
                            System.Guid dbKeyGuid = folderCache.GetDatabaseGuid(folderType);
                            
                            databaseGuids[folderType.Enum] = dbKeyGuid;
                        }

                        // Only equal markers count as fresh. Example: cached under G1 with the
                        // database at G1, the tree is reused; with the database at G2, it falls
                        // through to the reload.
                        if (databaseGuids[folderType.Enum] == cacheGuid)
                        {
                            cachedFolderDss[(int)folderType] = cachedDS;
                        }
                    }
                }

                //HINT : Alle Folders holen welche in der DB geändert wurden.
                IList<FolderType> notCachedFolders = new List<FolderType>(folderTypes.Count);
                foreach (FolderType folderType in folderTypes)
                {
                    // Every requested type not served from the cache is reloaded, whether it had
                    // no entry or a stale one.
                    if (!cachedFolderDss.ContainsKey((int)folderType))
                    {
                        notCachedFolders.Add(folderType);
                    }
                }

                //HINT : Es wird mindestens eine Folderart benötigt welche aus der DB ermittelt werden muss.
                if (notCachedFolders.Count > 0)
                {
                    StringBuilder folderTypesTextBuilder = new StringBuilder(50);
                    foreach (FolderType type in notCachedFolders)
                    {
                        // Int32.GetHashCode returns the value itself, so types 2 and 5 give
                        // "2,5,", and the trailing comma is removed below.
                        folderTypesTextBuilder.Append(((int)type).GetHashCode() + ",");
                    }
                    // The Count > 0 test guarantees at least one comma here, so the index is never
                    // negative.
                    folderTypesTextBuilder.Remove(folderTypesTextBuilder.Length - 1, 1);

                    var dsResult = new FolderDS();

                    // One procedure fills Folder and then UserGroup_Folder into a fresh dataset,
                    // so the rows can be split per type before merging.
                    var param = FillDataSetParameters.Create(dsResult)
                                            .AddFillDataSetQuery(
                                               new[] { folderDs.Folder.TableName, folderDs.UserGroup_Folder.TableName },
                                               Query.Create("usp_Select_Folder_ByType_ByColibriUserGroup_Complete")
                                                 .AddParameter("@FolderType", folderTypesTextBuilder.ToString())
                                                 .AddParameter("@ColibriUserGroup_OID", userGroup)
                                    );

                    DataHelper.FillDataset(param);

                    // Every stale type gets its own FolderDS, even with no rows in the result;
                    // without that entry the merge loop below would throw KeyNotFoundException.
                    foreach (FolderType folderType in notCachedFolders)
                    {
                        if (!databaseGuids.ContainsKey(folderType.Enum))
                        {
                            // Markers still missing are read after the fill and become the marker
                            // stored with the new tree.
                            System.Guid dbKeyGuid = folderCache.GetDatabaseGuid(folderType);
                            
                            databaseGuids[folderType.Enum] = dbKeyGuid;
                        }

                        //HINT : damit ein leerer result nicht immer alle Ordner aus der DS holt..
                        cachedFolderDss[(int)folderType] = new FolderDS();
                    }

                    foreach (FolderDS.FolderRow row in dsResult.Folder)
                    {
                        // Rows are routed by their own FolderType column; ImportRow keeps the
                        // row's values and row state.
                        cachedFolderDss[(int)FolderType.GetFolderType(row.FolderType)].Folder.ImportRow(row);
                    }

                    foreach (FolderDS.UserGroup_FolderRow row in dsResult.UserGroup_Folder)
                    {
                        // Link rows find their type through the parent FolderRow relation, so each
                        // link's folder must be in the same result.
                        cachedFolderDss[(int)FolderType.GetFolderType(row.FolderRow.FolderType)].UserGroup_Folder.ImportRow(row);
                    }

                    //HINT : Speichern aller Ordner aus der DB.
                    foreach (FolderType folderType in notCachedFolders)
                    {
                        // Each reloaded tree is cached under the marker recorded for its type.
                        folderCache.PutFolderDs(folderType, databaseGuids[folderType.Enum], cachedFolderDss[(int)folderType]);
                    }
                }

                // Merges in the order of folderTypes, including trees taken straight from the
                // cache.
                FastDataSetMerger merger = new FastDataSetMerger(folderDs);
                foreach (FolderType folderType in folderTypes)
                {
                    merger.Merge(cachedFolderDss[(int)folderType]);
                }


                return folderDs;
            }
        }

        private readonly FolderType typeOfFolder;

        public FolderDS GetFolders(FolderDS foldersDs, FolderType folderType)
        {
            // The current group list both keys the cache through Init and filters the queries
            // below.
            string userGroup = DataLayerBase.SelratiaUserGroupList;

            FolderCache folderCache = FolderCache.Instance;
            folderCache.Init(userGroup);

            // HINT : Cache entnehmen
            FolderDS cacheds = folderCache.GetFolderDs(folderType);
            Guid cacheGuid;
            Guid databaseGuid;

            if (cacheds != null)
            {
                cacheGuid = folderCache.GetCacheGuid(folderType);
                // Whenever a tree is cached, the database marker is queried on every call.
                databaseGuid = folderCache.GetDatabaseGuid(folderType);
                if (databaseGuid == cacheGuid)
                {
                    // Serves the call from the cache and returns without querying folders.
                    DataSetHelper.FastMerge(foldersDs, cacheds);
                    return foldersDs;
                }
            }

            // Reached when no tree is cached or the markers differ.
            var param = FillDataSetParameters.Create(foldersDs)
                .AddFillDataSetQuery(
                    new[] {foldersDs.Folder.TableName},
                    Query.Create("usp_Select_Folder_ByType_ByColibriUserGroup", 60)
                        .AddParameter("@FolderType", (int) folderType)
                        .AddParameter("@ColibriUserGroup_OID", userGroup))
                .AddFillDataSetQuery(
                    new[] {foldersDs.UserGroup_Folder.TableName},
                    Query.Create("usp_Select_UserGroup_Folder_ByFolderType_ByColibriUserGroup", 60)
                        .AddParameter("@FolderType", (int) folderType)
                        .AddParameter("@ColibriUserGroup_OID", userGroup));

            DataHelper.FillDataset(param);

            foldersDs.AcceptChanges();

            //Cache setzen
            databaseGuid = folderCache.GetDatabaseGuid(folderType);
            folderCache.PutFolderDs(folderType, databaseGuid, foldersDs);

            return foldersDs;
        }

        /// <summary>
        /// Uses the type from the FolderType constructor, with no group filter and no cache.
        /// </summary>
        public FolderDS GetFolders(FolderDS foldersDs)
        {
            var param = FillDataSetParameters.Create(foldersDs)
                .AddFillDataSetQuery(
                    new[] {foldersDs.Folder.TableName},
                    Query.Create("usp_Select_Folder_ByType")
                        .AddParameter("@FolderType", (int) typeOfFolder))
                .AddFillDataSetQuery(
                    new[] {foldersDs.UserGroup_Folder.TableName},
                    Query.Create("usp_Select_UserGroup_Folder_ByFolderType")
                        .AddParameter("@FolderType", (int) typeOfFolder));

            DataHelper.FillDataset(param);

            foldersDs.AcceptChanges();

            return foldersDs;
        }

        public FolderDS GetFolders(Guid parentFolderOid, FolderDS foldersDs, bool withUserGroupCheck,
            FolderType folderType)
        {
            object parentFolderToLoadOid = null;
            // Guid.Empty selects the root folder of the given type, so callers can load the top
            // level without knowing its OID.
            parentFolderToLoadOid = (parentFolderOid != Guid.Empty ? parentFolderOid : folderType.RootFolderOid);

            // Each branch fills Folder and then UserGroup_Folder with matching procedures and the
            // same parameters.
            if (withUserGroupCheck)
            {
                string userGroup, userName;
                userGroup = GetSelratiaUserGroupList(out userName);

                // Without a group list, filtering falls back to the user name that
                // GetSelratiaUserGroupList returns.
                if (userGroup == null)
                {
                    var param = FillDataSetParameters.Create(foldersDs)
                        .AddFillDataSetQuery(
                            new[] {foldersDs.Folder.TableName},
                            Query.Create("usp_Select_Folder_ByParentFolder_ByColibriUserName")
                                .AddParameter("@Parent_Folder_OID", parentFolderToLoadOid)
                                .AddParameter("@UserName", userName)
                                .AddParameter("@Type", (int) folderType))
                        .AddFillDataSetQuery(
                            new[] {foldersDs.UserGroup_Folder.TableName},
                            Query.Create("usp_Select_UserGroup_Folder_ByParentFolder_ByColibriUserName")
                                .AddParameter("@Parent_Folder_OID", parentFolderToLoadOid)
                                .AddParameter("@UserName", userName)
                                .AddParameter("@Type", (int) folderType));

                    DataHelper.FillDataset(param);
                }
                else
                {
                    var param = FillDataSetParameters.Create(foldersDs)
                        .AddFillDataSetQuery(
                            new[] {foldersDs.Folder.TableName},
                            Query.Create("usp_Select_Folder_ByParentFolder_ByColibriUserGroup")
                                .AddParameter("@Parent_Folder_OID", parentFolderToLoadOid)
                                .AddParameter("@ColibriUserGroup_OID", userGroup)
                                .AddParameter("@Type", (int) folderType))
                        .AddFillDataSetQuery(
                            new[] {foldersDs.UserGroup_Folder.TableName},
                            Query.Create("usp_Select_UserGroup_Folder_ByParentFolder_ByColibriUserGroup")
                                .AddParameter("@Parent_Folder_OID", parentFolderToLoadOid)
                                .AddParameter("@ColibriUserGroup_OID", userGroup)
                                .AddParameter("@Type", (int) folderType));

                    DataHelper.FillDataset(param);
                }
            }
            else
            {
                var param = FillDataSetParameters.Create(foldersDs)
                    .AddFillDataSetQuery(
                        new[] {foldersDs.Folder.TableName},
                        Query.Create("usp_Select_Folder_ByParentFolder")
                            .AddParameter("@Parent_Folder_OID", parentFolderToLoadOid)
                            .AddParameter("@Type", (int) folderType))
                    .AddFillDataSetQuery(
                        new[] {foldersDs.UserGroup_Folder.TableName},
                        Query.Create("usp_Select_UserGroup_Folder_ByParentFolder")
                            .AddParameter("@Parent_Folder_OID", parentFolderToLoadOid)
                            .AddParameter("@Type", (int) folderType));

                DataHelper.FillDataset(param);
            }

            foldersDs.AcceptChanges();

            return foldersDs;
        }

        /// <summary>
        /// One procedure fills both tables for the given folder.
        /// </summary>
        public FolderDS GetFolders(FolderDS foldersDs, Guid folderOid)
        {
            var param = FillDataSetParameters.Create(foldersDs)
                .AddFillDataSetQuery(
                    new[] {foldersDs.Folder.TableName, foldersDs.UserGroup_Folder.TableName},
                    Query.Create("usp_Select_Folder_ByFolder_Complete")
                        .AddParameter("@Folder_OID", folderOid));

            DataHelper.FillDataset(param);

            foldersDs.AcceptChanges();

            return foldersDs;
        }

        /// <summary>
        /// Fills only the Folder table, filtered by user name rather than the group list.
        /// </summary>
        public FolderDS GetFolders(FolderDS folderDs, Guid parentFolder, int depth, string userName)
        {
            var param = FillDataSetParameters.Create(folderDs)
                .AddFillDataSetQuery(
                    new[] {folderDs.Folder.TableName},
                    Query.Create("usp_Select_Folder_ByParent_WithChildren")
                        .AddParameter("@Parent_Folder_OID", parentFolder)
                        .AddParameter("@Depth", depth)
                        .AddParameter("@UserName", userName));

            DataHelper.FillDataset(param);
            folderDs.AcceptChanges();

            return folderDs;
        }

        public FolderDS GetFoldersByListOfFolderOids(FolderDS folderDs, ICollection<Guid> folderOidList)
        {
            string userGroup = DataLayerBase.SelratiaUserGroupList;
            // BuildOidString turns the OID collection into the single list parameter; the current
            // group list filters the result.
            var folderOidString =
                DataLayerBase.BuildOidString(
                    folderOidList);

            var param = FillDataSetParameters.Create(folderDs)
                .AddFillDataSetQuery(
                    new[] {folderDs.Folder.TableName, folderDs.UserGroup_Folder.TableName},
                    Query.Create("usp_Select_Folder_ByFolder_ByColibriUserGroup_Complete")
                        .AddParameter("@Folder_OID_List", folderOidString)
                        .AddParameter("@ColibriUserGroup_OID", userGroup)
                );

            DataHelper.FillDataset(param);

            return folderDs;
        }

        /// <summary>
        /// Runs one procedure for the tree under rootFolderOid, passing only that OID.
        /// </summary>
        public void DeleteQcJobFolderTree(Guid rootFolderOid)
        {
            var query = Query.Create("usp_Delete_QcJobFolder_Tree")
                    .AddParameter("@Root_Folder_OID", rootFolderOid);

            DataHelper.ExecuteNonQuery(query);
        }

        public void SaveFolders(FolderDS foldersDs)
        {
            // Stays null unless the overload below leaves a transaction in it; then it is
            // committed, or rolled back on error before the exception is rethrown.
            IClassicTransaction tran = null;

            try
            {
                SaveFolders(foldersDs, ref tran);
                if (tran != null)
                    tran.Commit();
            }
            catch (Exception ex)
            {
                Log.Error(ex.Message, ex);
                if (tran != null)
                    tran.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Neither commits nor rolls back, so a caller holding the ref transaction can add folder
        /// changes to a larger unit of work and finish it itself.
        /// </summary>
        public void SaveFolders(FolderDS foldersDs, ref IClassicTransaction tran)
        {
            // Runs first, so new or edited folders already carry their parent when
            // usp_Insert_Folder and usp_Update_Folder read the columns.
            CheckParentFolder(foldersDs);

            var updateParam = new List<IUpdateDatasetParameter>();

            // Insert and update send the same eighteen columns; delete needs only the key
            // Folder_OID.
            updateParam.Add(UpdateDatasetParameter.Create(foldersDs.Folder.TableName)
                .AddInsertQuery(
                    "usp_Insert_Folder",
                    "Folder_OID",
                    "Parent_Folder_OID",
                    "FolderType",
                    "Name",
                    "Memo",
                    "CreationDate",
                    "ModificationDate",
                    "ID",
                    "Status",
                    "Passed",
                    "Slot_OID",
                    "ColibriUser",
                    "StrategyCode",
                    "RecordStatus",
                    "MeasurePolicy",
                    "SharedBlob_OID",
                    "QCMethodName",
                    "ColorPreview")
                .AddUpdateQuery(
                    "usp_Update_Folder",
                    "Folder_OID",
                    "Parent_Folder_OID",
                    "FolderType",
                    "Name",
                    "Memo",
                    "CreationDate",
                    "ModificationDate",
                    "ID",
                    "Status",
                    "Passed",
                    "Slot_OID",
                    "ColibriUser",
                    "StrategyCode",
                    "RecordStatus",
                    "MeasurePolicy",
                    "SharedBlob_OID",
                    "QCMethodName",
                    "ColorPreview")
                .AddDeleteQuery(
                    "usp_Delete_Folder",
                    "Folder_OID"));

            // Link rows are inserted and updated with the same five columns and deleted by
            // ColibriUserGroup_Folder_OID.
            updateParam.Add(UpdateDatasetParameter.Create(foldersDs.UserGroup_Folder.TableName)
                .AddInsertQuery(
                    "usp_Insert_UserGroup_Folder",
                    "ColibriUserGroup_Folder_OID",
                    "ColibriUserGroup_OID",
                    "Folder_OID",
                    "Type",
                    "EMailNotification")
                .AddUpdateQuery(
                    "usp_Update_UserGroup_Folder",
                    "ColibriUserGroup_Folder_OID",
                    "ColibriUserGroup_OID",
                    "Folder_OID",
                    "Type",
                    "EMailNotification")
                .AddDeleteQuery(
                    "usp_Delete_UserGroup_Folder",
                    "ColibriUserGroup_Folder_OID"));

            // Both table parameters go in one call with the same transaction handle.
            DataHelper.UpdateDataset(ref tran, foldersDs, updateParam.ToArray());

            // Marks every row Unchanged after the write, so saving the same dataset again sends
            // nothing.
            foldersDs.AcceptChanges();
        }

        /// <summary>
        /// Setzt für echte Folder ohne Parent den Root-Folder ihres Typs als Parent.
        /// </summary>
        /// <param name="foldersDs"></param>
        private static void CheckParentFolder(FolderDS foldersDs)
        {
            Selratia.Framework.Architecture.Check.ArgumentNullCheck(foldersDs, "foldersDs", "CheckParentFolder");

            // Deleted rows are skipped because reading their current values throws in a DataTable.
            foreach (FolderDS.FolderRow row in foldersDs.Folder.Where((FolderDS.FolderRow f) => f.RowState != DataRowState.Deleted ))
            {
                FolderType folderType = FolderType.GetFolderType(row.FolderType);
                // Unknown and non-real types keep their parent as it is, even when empty.
                if (folderType != FolderType.Unknown && folderType.IsRealFolder)
                {
                    // The type's own root is excluded so it never becomes its own parent. Example:
                    // a new real folder with a null parent gets RootFolderOid, while the root row,
                    // whose Folder_OID equals RootFolderOid, keeps its null parent.
                    if (row.IsParent_Folder_OIDNull() && row.Folder_OID != folderType.RootFolderOid)
                    {
                        row.Parent_Folder_OID = folderType.RootFolderOid;
                    }
                }
            }
        }

        /// <summary>
        /// Loads the Result rows the procedure returns for the folder and marks them Unchanged.
        /// </summary>
        public ResultDS GetFolderResultsToDelete(ResultDS resultDs, Guid folderOid)
        {
            var param = FillDataSetParameters.Create(resultDs)
                .AddFillDataSetQuery(
                    new[] {resultDs.Result.TableName},
                    Query.Create("usp_Select_DependingFolderItems_Result")
                        .AddParameter("@Folder_OID", folderOid));

            DataHelper.FillDataset(param);
            resultDs.AcceptChanges();

            return resultDs;
        }

        /// <summary>
        /// Loads the Sample rows the procedure returns for the folder and marks them Unchanged.
        /// </summary>
        public SampleDS GetFolderSampleToDelete(SampleDS sampleDs, Guid folderOid)
        {
            var param = FillDataSetParameters.Create(sampleDs)
                .AddFillDataSetQuery(
                    new[] {sampleDs.Sample.TableName},
                    Query.Create("usp_Select_DependingFolderItems_Sample")
                        .AddParameter("@Folder_OID", folderOid));

            DataHelper.FillDataset(param);
            sampleDs.AcceptChanges();

            return sampleDs;
        }
    }
}
