/*
 * Reads and writes CNWSession rows through stored procedures. GetCNWSession fills the given
 * dataset from usp_Select_CNWSession with no filter. SaveCNWSession wraps the private overload,
 * which maps inserts, updates and deletes to procedures and shares a transaction by ref; the
 * wrapper commits on success, or rolls back and rethrows on failure.
 */
using System;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Biz.Datasets;

namespace Selratia.DataLayer
{
    public class CNWSessionDO : DataLayerBase
    {
        public CNWSessionDS GetCNWSession(CNWSessionDS cnwSessionDs)
        {
            FillDataSetParameters fillParams = FillDataSetParameters.Create(cnwSessionDs)
                .AddFillDataSetQuery(new string[] { cnwSessionDs.CNWSession.TableName }, 
                                     Query.Create("usp_Select_CNWSession"));
            DataHelper.FillDataset(fillParams);

            return cnwSessionDs;
        }

        public void SaveCNWSession(CNWSessionDS cnwSessionDs)
        {
            IClassicTransaction tran = null;
            try
            {
                this.SaveCNWSession(cnwSessionDs, ref tran);
                tran?.Commit();
            }
            catch (Exception ex)
            {
               DataLayerBase.Log.Error(ex.Message, ex);
                tran?.Rollback();
                throw;
            }
        }

        private void SaveCNWSession(CNWSessionDS cnwSessionDs, ref IClassicTransaction tran)
        {
            // Insert and update send the same three fixed columns rather than a list from
            // PersistentColumnsProvider. A column added to the table is not passed unless it is
            // added to both lists.
            UpdateDatasetParameter cnwSessionParams = UpdateDatasetParameter
                .Create(cnwSessionDs.CNWSession.TableName)
                .AddInsertQuery("usp_Insert_CNWSession", new string[] { "CNWSession_OID", "ColibriUsername", "DateTime" })
                .AddUpdateQuery("usp_Update_CNWSession", new string[] { "CNWSession_OID", "ColibriUsername", "DateTime" })
                .AddDeleteQuery("usp_Delete_CNWSession", "CNWSession_OID");


            DataHelper.UpdateDataset(ref tran, cnwSessionDs, cnwSessionParams);

            cnwSessionDs.AcceptChanges();
        }
    }
}
