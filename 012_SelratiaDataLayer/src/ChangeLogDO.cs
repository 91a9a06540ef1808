/*
 * Saves and loads ChangeLog rows through stored procedures. SaveChangeLog owns a transaction that
 * the private overload hands to DataHelper.UpdateDataset by ref. It commits on success, or logs,
 * rolls back and rethrows on failure. The readers either fill a caller's dataset with every row
 * from usp_Select_ChangeLog or build a new one filtered by record OID.
 */
using System;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Persistence;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Biz.Datasets;

namespace Selratia.DataLayer
{
    public class ChangeLogDo : DataLayerBase
    {
        public void SaveChangeLog(ChangeLogDs changeLogDs)
        {
            IClassicTransaction tran = null;
            try
            {
                this.SaveChangeLog(changeLogDs, ref tran);
                tran?.Commit();
            }
            catch (Exception ex)
            {
               DataLayerBase.Log.Error(ex.Message, ex);
                tran?.Rollback();
                throw;
            }
        }

        private void SaveChangeLog(ChangeLogDs changeLogDs, ref IClassicTransaction tran)
        {
            // Columns are looked up under the table's own name and serve both insert and update.
            // Delete is keyed by Oid only.
            var changeLogColumns = PersistentColumnsProvider.Instance.GetColumnNames(changeLogDs.ChangeLog.TableName);
            
            var changeLogParams = UpdateDatasetParameter.Create(changeLogDs.ChangeLog.TableName)
                .AddInsertQuery("usp_Insert_ChangeLog", changeLogColumns)
                .AddUpdateQuery("usp_Update_ChangeLog", changeLogColumns)
                .AddDeleteQuery("usp_Delete_ChangeLog", "Oid");

            DataHelper.UpdateDataset(ref tran, changeLogDs, changeLogParams);

            // Marks the saved rows unchanged, so saving the same dataset again does not repeat the
            // inserts or updates.
            changeLogDs.AcceptChanges();
        }

        public ChangeLogDs GetChangeLog()
        {
            var changeLogDs = new ChangeLogDs();
            // Delegates to the overload with a new, empty dataset.
            return this.GetChangeLog(changeLogDs);
        }

        public ChangeLogDs GetChangeLog(ChangeLogDs changeLogDs)
        {
            FillDataSetParameters fillParams = FillDataSetParameters.Create(changeLogDs)
                .AddFillDataSetQuery(new string[] { changeLogDs.ChangeLog.TableName }, 
                    Query.Create("usp_Select_ChangeLog")
                );
            DataHelper.FillDataset(fillParams);

            return changeLogDs;
        }

        /// <summary>
        /// Always fills a new dataset, so the results never mix with rows the caller already holds.
        /// </summary>
        public ChangeLogDs GetChangeLogByRecordOid(Guid recordOid)
        {
            var changeLogDs = new ChangeLogDs();

            FillDataSetParameters fillParams = FillDataSetParameters.Create(changeLogDs)
                .AddFillDataSetQuery(new string[] { changeLogDs.ChangeLog.TableName },
                    Query.Create("usp_Select_ChangeLog_ByRecordOid")
                        .AddParameter("@RecordOid", recordOid)
                );
            DataHelper.FillDataset(fillParams);

            return changeLogDs;
        }
    }
}
