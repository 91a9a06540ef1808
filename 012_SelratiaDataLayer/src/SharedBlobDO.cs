using Selratia.Biz.Datasets;

using Selratia.Persistence.SqlServer.Legacy;

using System;
using System.Collections.Generic;
using System.Text;

using System.Data;


namespace Selratia.DataLayer
{
    /// <summary>
    /// This class provides database integration for a SharedBlob object.
    /// </summary>
    public class SharedBlobDO : DataLayerBase
    {
        /// <summary>
        /// Gets all used shared BLOB id's.
        /// </summary>
        /// <param name="dataSet">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        public void GetAllUsedSharedBLOBIds(DataSet dataSet)
        {
            FillDataSetParameters fds = FillDataSetParameters.Create(dataSet);

            // The Guid.Empty parameter carries no filter value; the procedure gets the same
            // argument every time this method runs.
            fds.AddFillDataSetQuery(new string[] { dataSet.Tables[0].TableName }, Query.Create("usp_Used_SharedBlobIDs", 20).AddParameter("@Dummy", Guid.Empty));

            DataHelper.FillDataset(fds);
        }

        /// <summary>
        /// Gets the data for one SharedBlob object from the database.
        /// </summary>
        /// <remarks>
        /// The hashKey contains the pk id and the version of the object in a special encoded format.
        /// There is 1 row in every table in the DataSet.
        /// </remarks>
        /// <param name="sharedBlobDs">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        /// <param name="hashKey">
        /// The key by which the SharedBlob is to be retrieved.
        /// </param>
        public void GetSharedBlob(SharedBlobDS sharedBlobDs, String hashKey)
        {
            FillDataSetParameters fds = FillDataSetParameters.Create(sharedBlobDs);

            fds.AddFillDataSetQuery(new string[] { sharedBlobDs.SharedBlob.TableName }, Query.Create("usp_Select_SharedBlob_ByHashkey").AddParameter("@Hashkey", hashKey));

            DataHelper.FillDataset(fds);
        }


        /// <summary>
        /// Gets a list of SharedBlob objects from the database.
        /// </summary>
        /// <param name="blobOidList">
        /// Comma separated string list of the object identifiers 
        /// </param>
        /// <param name="sharedBlobDs">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        public void GetSharedBlob(string blobOidList, SharedBlobDS sharedBlobDs)
        {
            // duplicate oid values are removed
            ICollection<string> oidStringSet = new HashSet<string>();
            // The split keeps empty entries, so an empty list or a trailing comma yields an empty
            // oid string, and it goes into the set like any other value.
            foreach (string oidString in blobOidList.Split(','))
            {
                // The HashSet drops repeated oids, so "a,b,a" sends only a and b to the database
                // and each row is selected once.
                oidStringSet.Add(oidString);
            }


            // split the string list to substrings of a little more than 1460 characters
            ICollection<string> subOidLists = new List<string>();
            StringBuilder subOidList = new StringBuilder();
            foreach (string oidString in oidStringSet)
            {
                // Every oid gets a trailing comma here; a full chunk and the final remainder both
                // have that comma removed before they are stored.
                subOidList.Append(oidString + ",");
                // A chunk is closed once it passes 1460 characters, so it may be longer by at most
                // one oid and its comma. With 36-character oids plus a comma, a chunk closes after
                // 40 oids at 1480 characters, or 1479 once the comma is gone.
                if (1460 < subOidList.Length)
                {
                    subOidList.Remove(subOidList.Length - 1, 1);
                    subOidLists.Add(subOidList.ToString());
                    // Resetting the length reuses the builder for the next chunk, and a later
                    // remainder check sees only the characters appended since then.
                    subOidList.Length = 0;
                }
            }
            // A remainder of one or two characters is dropped rather than queried; a single empty
            // oid leaves only a comma, which this test discards.
            if (2 < subOidList.Length)
            {
                // Remove the trailing comma
                subOidList.Remove(subOidList.Length - 1, 1);
                subOidLists.Add(subOidList.ToString());
            }


            FillDataSetParameters fill = FillDataSetParameters.Create(sharedBlobDs);
            // Every chunk adds another query into the same SharedBlob table, so the results of all
            // chunks end up together in one fill.
            foreach (string subOidListValue in subOidLists)
            {
                fill.AddFillDataSetQuery(new string[] { sharedBlobDs.SharedBlob.TableName }, Query.Create("usp_Select_SharedBlob_BySharedBlobList").AddParameter("@SharedBlob_OID_List", subOidListValue));
            }

            // When the list produced no chunks, the fill is still called, but no queries have been
            // added to it.
            DataHelper.FillDataset(fill);
        }


        /// <summary>
        /// Gets all SharedBlob objects from the database.
        /// </summary>
        /// <param name="sharedBlobDs">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        public void GetAllSharedBlob(SharedBlobDS sharedBlobDs)
        {
            FillDataSetParameters fds = FillDataSetParameters.Create(sharedBlobDs);

            fds.AddFillDataSetQuery(new string[] { sharedBlobDs.SharedBlob.TableName }, Query.Create("usp_Select_SharedBlob", 20));

            DataHelper.FillDataset(fds);
        }
        public void GetSharedBlobPaged(int page, SharedBlobDS sharedBlobDs)
        {
            // The page number becomes its lowercase hex form with no leading zeros, so page 10
            // gives "a" and page 26 gives "1a".
            string OidBegin = page.ToString("x");
            FillDataSetParameters fds = FillDataSetParameters.Create(sharedBlobDs);
            // The trailing % makes the hex string a prefix pattern, so page 1 matches every oid
            // beginning with "1", and that includes those beginning with "10" or "1f".
            fds.AddFillDataSetQuery(new[] { sharedBlobDs.SharedBlob.TableName }, Query.Create("usp_Select_SharedBlob_Paged", 20).AddParameter("@OID_Begin", OidBegin + "%"));
            DataHelper.FillDataset(fds);
        }
        /// <summary>
        /// Deletes SharedBlob objects which are not referenced anymore
        /// </summary>
        /// 
        /// <remarks>
        /// 
        /// Deletes the rows in the SharedBlob table which are not referenced by other tables.
        /// 
        /// </remarks>
        /// 
        /// <returns>
        /// The number of deleted rows.
        /// This can be a negative number in some cases if the rows are not returned by the database.
        /// </returns>
        public int DeleteOrphanSharedBlobs()
        {
            // Returns whatever count the non-query reports, which can be negative when the
            // database reports no affected rows.
            return DataHelper.ExecuteNonQuery(Query.Create("usp_Delete_Orphan_SharedBlobs", 20));
        }
        /// <summary>
        /// Saves a SharedBlob object.
        /// </summary>
        /// <remarks>
        /// Updates all tables and creates a transaction internally.
        /// </remarks>
        /// <param name="sharedBlobDs">
        /// The DataSet containing the changed object that is to be persisted.
        /// </param>
        public void SaveSharedBlob(SharedBlobDS sharedBlobDs)
        {
            Selratia.Domain.Interfaces.Persistence.IClassicTransaction tran = null;
            try
            {
                // The inner save creates the transaction through the ref parameter; when no
                // transaction comes back, there is nothing to commit.
                SaveSharedBlob(sharedBlobDs, ref tran);
                if (tran != null)
                    tran.Commit();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                if (tran != null)
                    tran.Rollback();
                // A rethrow after rollback passes the original exception and stack trace on to the
                // caller, who sees the failure after it has been logged.
                throw;
            }
        }

        /// <summary>
        /// Saves a SharedBlob object.
        /// </summary>
        /// <remarks>
        /// The data is saved in all tables in the Dataset.
        /// </remarks>
        /// <param name="sharedBlobDs">
        /// The DataSet containing the changed object that is to be persisted.
        /// </param>
        private void SaveSharedBlob(SharedBlobDS sharedBlobDs, ref Selratia.Domain.Interfaces.Persistence.IClassicTransaction tran)
        {
        //-------------------------------------------------------------------------------------
        //	Calling the update on the data table in the Data Set.
        //	An update is executed on the manually inserted stored procedures.
        //-------------------------------------------------------------------------------------
            UpdateDatasetParameter updateParam1 = UpdateDatasetParameter.Create(sharedBlobDs.SharedBlob.TableName).AddInsertQuery("usp_Insert_SharedBlob", new string[]{"SharedBlob_OID", "Type", "Hashkey", "Data"}).AddUpdateQuery("usp_Update_SharedBlob", new string[]{"SharedBlob_OID", "Type", "Hashkey", "Data"}).AddDeleteQuery("usp_Delete_SharedBlob", new string[]{"SharedBlob_OID"});
            
            DataHelper.UpdateDataset(ref tran, sharedBlobDs, updateParam1);

            // AcceptChanges runs only when the update succeeds, so after a failure the rows keep
            // their pending state and the same DataSet can be saved again.
            sharedBlobDs.AcceptChanges();
        }
    }
}
