/*
 * Records and reads ColibriUsage rows through stored procedures. SaveColibriUsage passes a null
 * transaction reference by ref through the private overload to DataHelper.UpdateDataset. It then
 * commits whatever transaction comes back, or logs and rolls it back when any step throws.
 * GetColibriUsage returns a new dataset holding everything the select procedure yields.
 */
using System;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Biz.Datasets;

namespace Selratia.DataLayer
{
    public class ColibriUsageDO : DataLayerBase
    {
        public void SaveColibriUsage(ColibriUsageDS colibriUsageDs)
        {
            IClassicTransaction tran = null;
            try
            {
                this.SaveColibriUsage(colibriUsageDs, ref tran);
                tran?.Commit();
            }
            catch (Exception ex)
            {
               DataLayerBase.Log.Error(ex.Message, ex);
                tran?.Rollback();
                throw;
            }
        }

        private void SaveColibriUsage(ColibriUsageDS colibriUsageDs, ref IClassicTransaction tran)
        {
            // The same seven columns are sent to insert and update, so both lists must be kept in
            // step with the table. Delete needs only ColibriUsage_OID.
            UpdateDatasetParameter colibriUsageParams = UpdateDatasetParameter
                .Create(colibriUsageDs.ColibriUsage.TableName)
                .AddInsertQuery("usp_Insert_ColibriUsage", new string[] { "ColibriUsage_OID", "ColibriUsername", "Event", "DateTime", "LocalUsername", "MachineName", "IPAddress" })
                .AddUpdateQuery("usp_Update_ColibriUsage", new string[] { "ColibriUsage_OID", "ColibriUsername", "Event", "DateTime", "LocalUsername", "MachineName", "IPAddress" })
                .AddDeleteQuery("usp_Delete_ColibriUsage", "ColibriUsage_OID");


            DataHelper.UpdateDataset(ref tran, colibriUsageDs, colibriUsageParams);

            colibriUsageDs.AcceptChanges();
        }

        public ColibriUsageDS GetColibriUsage()
        {
            // A new dataset on each call, filled with every row the unparameterised procedure
            // returns.
            ColibriUsageDS colibriUsageDs = new ColibriUsageDS();

            FillDataSetParameters fillParams = FillDataSetParameters.Create(colibriUsageDs)
                .AddFillDataSetQuery(new string[] { colibriUsageDs.ColibriUsage.TableName }, 
                                     Query.Create("usp_Select_ColibriUsage"));
            DataHelper.FillDataset(fillParams);

            return colibriUsageDs;
        }
    }
}
