/*
 * Reads and writes the Feasibility table of a FeasibilityDS through stored procedures. Reading
 * fills the table with the rows of one design. A save runs through a private overload that passes
 * a transaction by reference to DataHelper.UpdateDataset. The public overload commits that
 * transaction when one was set; on any exception it logs, rolls back and rethrows.
 */
using System;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using log4net;
using Selratia.Biz.Datasets;

namespace Selratia.DataLayer
{
    public class FeasibilityDO : DataLayerBase
    {

        /// <summary>
        /// Fills the caller's dataset and returns that same instance.
        /// </summary>
        public FeasibilityDS GetFeasibilitiesByDesign(FeasibilityDS feasibilityDs, Guid designOid)
        {
            var param = FillDataSetParameters.Create(feasibilityDs)
                .AddFillDataSetQuery(
                    new[] {feasibilityDs.Feasibility.TableName},
                    Query.Create("usp_Select_Feasibility_ByDesign")
                        .AddParameter("@Design_OID", designOid));

            DataHelper.FillDataset(param);

            return feasibilityDs;
        }

        public void SaveFeasibility(FeasibilityDS feasibilityDs)
        {
            // Stays null when the private overload returns early on an unchanged dataset, so then
            // neither Commit nor Rollback runs.
            IClassicTransaction tran = null;

            try
            {
                SaveFeasibility(feasibilityDs, ref tran);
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

        private void SaveFeasibility(FeasibilityDS feasibilityDs, ref IClassicTransaction tran)
        {
            // Runs before the HasChanges check, so that check sees the dataset as this call leaves
            // it.
            UpdatePreparation.UnchangeChanges(feasibilityDs, true);

            // Returning here skips both the update and the AcceptChanges below.
            if (!feasibilityDs.HasChanges())
                return;

            var pcols = PersistentColumnsProvider.Instance;

            // Insert and update send the same column list from PersistentColumnsProvider; delete
            // needs only the key Feasibility_OID.
            var feasibilityParam = UpdateDatasetParameter.Create(feasibilityDs.Feasibility.TableName)
                .AddInsertQuery(
                    "usp_Insert_Feasibility",
                    pcols.GetColumnNames("Feasibility"))
                .AddUpdateQuery(
                    "usp_Update_Feasibility",
                    pcols.GetColumnNames("Feasibility"))
                .AddDeleteQuery(
                    "usp_Delete_Feasibility",
                    "Feasibility_OID");

            var updateParam = new[]
                          {
                              feasibilityParam,
                          };

            DataHelper.UpdateDataset(ref tran, feasibilityDs, updateParam);
            // Marks every row Unchanged after the write, so saving the same dataset again sends
            // nothing.
            feasibilityDs.AcceptChanges();
        }
    }
}
