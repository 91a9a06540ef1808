/*
 * Provides static lookups, saves and deletes for measurement results, each opening its own result
 * data object in a using block that disposes it when the call ends. The folder-based readers
 * gather folder OIDs into a set and query results for that whole list at once. GetResultsOfFolders
 * also logs how long the query and the blob expansion take. Saving writes the shared blobs of the
 * result rows before the rows themselves. The bulk deletes retry once after a SqlException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;

using Selratia.Biz.Datasets;
using Selratia.BusinessObject;
using Selratia.DataLayer;
using Selratia.DataLayer.SharedBlob;
using Selratia.Domain.Constants;

using log4net;

using Microsoft.Data.SqlClient;

namespace Selratia.BusinessLayer
{
    public static class Results
    {
        public static string VssId = "$Id$";

        private static readonly ILog Log = LogManager.GetLogger(typeof(Results));

        #region Get

        public static ResultDS GetResult(Guid resultOid) {
            var ds = new ResultDS();

            // A new data object is created for each call and disposed once the dataset is filled,
            // so no connection state is kept between calls.
            using (var _resultDo = new ResultDO())
                _resultDo.GetResult(ds, resultOid);

            return ds;
        }

        public static ResultDS GetResult(Guid resultOid, int sequence) {
            var ds = new ResultDS();

            using (var _resultDo = new ResultDO())
                _resultDo.GetResult(ds, resultOid, sequence);

            return ds;
        }

        public static ResultDS GetResultByFolder(Guid folderOid) {
            var ds = new ResultDS();
            using (var _resultDo = new ResultDO())
                _resultDo.GetResult(folderOid, ds);

            return ds;
        }

        public static ResultDS GetResultByFolderList(IEnumerable<Guid> folderOidList)
        {
            var ds = new ResultDS();
            using (var _resultDo = new ResultDO())
                _resultDo.GetResultByFolderList(folderOidList, ds);

            return ds;
        }


        /// <summary>
        /// The folder table is reduced to a set of OIDs, so a folder that appears twice is queried
        /// once. Folders without results are sent anyway, because the query returns nothing for
        /// them.
        /// </summary>
        public static ResultDS GetResultsOfFolders(FolderDS fds)
        {
            var timer = new Stopwatch();
            timer.Start();

            var folders = new HashSet<Guid>();
            foreach (FolderDS.FolderRow folderRow in fds.Folder)
            {
                // add all folders, even empty ones (since the SQL Query will filter them out)
                folders.Add(folderRow.Folder_OID);
            }

            var ds = GetResultByFolderList(folders);

            timer.Stop();
            Log.Info("Time to read all ResultRows: " + timer.ElapsedMilliseconds + "ms!");
            Log.Info("Number of ResultRows: " + ds.Result.Count);

            timer.Reset();
            timer.Start();

            // All blobs for the returned rows are preloaded in one step, then each row's blobs are
            // expanded from that preload. Rows come back with their shared blob content filled in,
            // which the other getters do not do.
            var blobber = InplaceBlobber.Instance;
            blobber.PreloadAllBlobs(ds.Result);
            foreach (var row in ds.Result)
            {
                blobber.LoadAllBlobs(row);
            }

            timer.Stop();
            Log.Info("Time to read and expand all SharedBLOBs.: " + timer.ElapsedMilliseconds + "ms!");

            return ds;
        }

        public static ResultDS GetResultByPhysicalSample(Guid physicalSampleOid) {
            var ds = new ResultDS();

            using (var _resultDo = new ResultDO())
                _resultDo.GetResultByPhysicalSample(ds, physicalSampleOid);

            return ds;
        }

        public static ResultDS GetAllResultsByFolder(Guid folderOid) {
            var ds = new ResultDS();

            using (ResultDO _resultDi = new ResultDO())
                _resultDi.GetAllResultsByFolder(folderOid, ds);

            return ds;
        }

        public static ResultDS GetResultsByFoldersAndSubfolders(Guid folderOid)
        {
            var ds = new ResultDS();
            GetResultsByFoldersAndSubfolders(folderOid, ds);
            return ds;
        }

        /// <summary>
        /// Reads every result-type folder, narrows them to the given folder and its child folders,
        /// then loads the results of all those folders into the caller's dataset. With a folder
        /// that has two subfolders, three OIDs are sent in one query.
        /// </summary>
        public static void GetResultsByFoldersAndSubfolders(Guid folderOid, ResultDS resultDs)
        {
            var folderDs = new FolderDS();
            using (var _folderDo = new FolderDO())
                _folderDo.GetFolders(folderDs, FolderType.Result);

            // The filter works on the full result folder list loaded just above, which is what
            // allows it to find the child folders.
            folderDs = FolderBO.SelectFolderWithChildFolder(folderDs, folderOid);

            var folderIds = new HashSet<Guid>();
            foreach (FolderDS.FolderRow folderRow in folderDs.Folder)
            {
                // add all folders, even empty ones (since the SQL Query will filter them out)
                folderIds.Add(folderRow.Folder_OID);
            }

            using (ResultDO _resultDi = new ResultDO())
                _resultDi.GetResultByFolderList(folderIds, resultDs);
        }

        public static ResultDS GetResultsByResultCode(string resultCode)
        {
            var ds = new ResultDS();

            using (ResultDO _resultDo = new ResultDO())
                _resultDo.GetResult(ds, resultCode);

            return ds;
        }

        public static ResultDS GetResultsByName(string name)
        {
            var ds = new ResultDS();

            using (ResultDO _resultDo = new ResultDO())
                _resultDo.GetResultByName(ds, name);

            return ds;
        }

        #endregion

        #region Insert/Update

        /// <summary>
        /// Blobs are saved first, then the result rows.
        /// </summary>
        public static void SaveResults(ResultDS resultDs)
        {
            SaveBloBs(resultDs);

            using (var resultDo = new ResultDO())
                resultDo.SaveResult(resultDs);
        }

        /// <summary>
        /// Does the same as the overload above, but the row save joins the caller's transaction.
        /// The blob save happens before that call and is not passed the transaction.
        /// </summary>
        public static void SaveResults(ResultDS resultDs, ref Domain.Interfaces.Persistence.IClassicTransaction tran)
        {
            SaveBloBs(resultDs);

            using (var resultDo = new ResultDO())
                resultDo.SaveResult(resultDs, ref tran);
        }

        /// <summary>
        /// Saves all items that need BLOBS within the given DataSet
        /// </summary>
        /// <param name="ds">The DataSet that contains BLOB sensitive Items</param>
        static void SaveBloBs(ResultDS ds)
        {
            InplaceBlobber blobBusiness = InplaceBlobber.Instance;
            blobBusiness.SaveBlob(ds.Result);
        }

        #endregion


        #region Delete
        public static void DeleteResultsBulk(ResultDS resDelDs)
        {
            // On a SqlException an Info entry is logged and the delete runs once more with a new
            // data object. If the second attempt also fails, its exception reaches the caller. Any
            // SqlException triggers the retry, whatever its cause.
            try
            {
                using (ResultDO _resultDo = new ResultDO())
                    _resultDo.DeleteResultBulk(resDelDs);
            }
            catch (SqlException)
            {
                LogManager.GetLogger(typeof(Results)).Info("Timeout occured ==> Retrying!");

                using (ResultDO _resultDo = new ResultDO())
                    _resultDo.DeleteResultBulk(resDelDs);
            }
        }

        /// <summary>
        /// Same single-retry pattern as DeleteResultsBulk, but calls the no-check delete on the
        /// data object.
        /// </summary>
        public static void DeleteResultsBulkNoCheck(ResultDS resDelDs)
        {
            try
            {
                using (ResultDO _resultDo = new ResultDO())
                    _resultDo.DeleteResultBulkNoCheck(resDelDs);
            }
            catch (SqlException)
            {
                LogManager.GetLogger(typeof(Results)).Info("Timeout occured ==> Retrying!");

                using (ResultDO _resultDo = new ResultDO())
                    _resultDo.DeleteResultBulkNoCheck(resDelDs);
            }
        }

        public static void DeleteResultsByFolder(Guid folderOid) {
            using (ResultDO _resultDo = new ResultDO())
                _resultDo.DeleteResultsByFolder(folderOid);
        }

        public static void DeleteResultsByParentFolder(Guid parentFolderOid)
        {
            using (ResultDO _resultDo = new ResultDO())
                _resultDo.DeleteResultsByParentFolder(parentFolderOid);
        }
        #endregion


        #region Compatibility methods
        /// <summary>
        /// Runs DeleteResultsBulk, so it retries the same way.
        /// </summary>
        public static void DeleteAll(ResultDS resultDs)
        {
            DeleteResultsBulk(resultDs);
        }

        #endregion //Compatibility methods
    }
}
