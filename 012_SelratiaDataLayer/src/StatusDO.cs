using Selratia.Biz.Datasets;
using Selratia.Persistence.SqlServer.Legacy;

using System;
using System.Data;


namespace Selratia.DataLayer
{
    /// <summary>
    /// This class provides database integration for a Status object.
    /// </summary>
    public class StatusDO : DataLayerBase
    {
        /// <summary>
        /// Gets all Status objects from the database.
        /// </summary>
        /// <param name="statusDs">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        public void GetAllStatus(StatusDS statusDs)
        {
            FillDataSetParameters fds = FillDataSetParameters.Create(statusDs);
                          
            fds.AddFillDataSetQuery(new string[] { statusDs.Status.TableName }, Query.Create("usp_Select_Status"));

            DataHelper.FillDataset(fds);
        }

        
        /// <summary>
        /// Gets the data for one Status object from the database.
        /// </summary>
        /// <remarks>
        /// There is 1 row in every table in the DataSet.
        /// </remarks>
        /// <param name="statusDs">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        /// <param name="key">
        /// The status key of the Status to be retrieved.
        /// </param>
        public void GetStatusByKey(StatusDS statusDs, Guid key)
        {
            FillDataSetParameters fds = FillDataSetParameters.Create(statusDs);
                          
            fds.AddFillDataSetQuery(new string[] { statusDs.Status.TableName }, 
                                    Query.Create("usp_Select_Status_ByStatus").AddParameter("@StatusKey", key));

            DataHelper.FillDataset(fds);
        }


        /// <summary>
        /// Saves a Status object.
        /// </summary>
        /// <remarks>
        /// Updates all tables and creates a transaction internally.
        /// </remarks>
        /// <param name="statusDs">
        /// The DataSet containing the changed object that is to be persisted.
        /// </param>
        public void SaveStatus(StatusDS statusDs)
        {
            Selratia.Domain.Interfaces.Persistence.IClassicTransaction tran = null;
            try
            {
                // The private overload opens the transaction through ref, and this wrapper owns
                // the commit or rollback.
                SaveStatus(statusDs, ref tran);
                if (tran != null)
                    tran.Commit();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                if (tran != null)
                    tran.Rollback();
                // The log entry is written before the rethrow, so the caller still receives the
                // original exception.
                throw;
            }
        }

        /// <summary>
        /// Saves a Status object.
        /// </summary>
        /// <remarks>
        /// The data is saved in all tables in the Dataset.
        /// </remarks>
        /// <param name="statusDs">
        /// The DataSet containing the changed object that is to be persisted.
        /// </param>
        private void SaveStatus(StatusDS statusDs, ref Selratia.Domain.Interfaces.Persistence.IClassicTransaction tran)
        {
        //-------------------------------------------------------------------------------------
        //	Calling the update on the data table in the Data Set.
        //	An update is executed on the manually inserted stored procedures.
        //-------------------------------------------------------------------------------------
            UpdateDatasetParameter updateParam1 = UpdateDatasetParameter.Create(statusDs.Status.TableName).AddInsertQuery("usp_Insert_Status", new string[]{"StatusKey", "StatusValue"}).AddUpdateQuery("usp_Update_Status",new string[]{"StatusKey", "StatusValue"}).AddDeleteQuery("usp_Delete_Status", new string[]{"StatusKey"});
            
            // Status is the only table saved, and the insert and update both send the key together
            // with its value.
            DataHelper.UpdateDataset(ref tran, statusDs, new Selratia.Domain.Interfaces.Persistence.IUpdateDatasetParameter[]{updateParam1});

            // The rows are marked unchanged only after a successful update, so a failed save
            // leaves them ready to be sent again.
            statusDs.AcceptChanges();
        }

    }
}
