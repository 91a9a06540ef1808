using Selratia.Biz.Datasets;

using Selratia.Domain;
using Selratia.Persistence.SqlServer.Legacy;

using System;
using System.Collections.Generic;
using System.Data;


namespace Selratia.DataLayer
{
    /// <summary>
    /// This class provides database integration for a SpectrumConditions object.
    /// </summary>
    public class SpectrumConditionsDO : DataLayerBase
    {
        /// <summary>
        /// Gets the data for one SpectrumConditions object from the database.
        /// </summary>
        /// <remarks>
        /// The data is loaded into all tables in the DataSet.
        /// There is 1 row in every table in the DataSet.
        /// </remarks>
        /// <param name="spectrumConditionsDs">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        /// <param name="spectrumConditionsOid">
        /// The primary key of the SpectrumConditions object to be retrieved.
        /// </param>
        public void GetSpectrumCondition(SpectrumConditionsDS spectrumConditionsDs, Guid spectrumConditionsOid)
        {
            FillDataSetParameters fds = FillDataSetParameters.Create(spectrumConditionsDs);
                          
            fds.AddFillDataSetQuery(new string[] { spectrumConditionsDs.SpectrumConditions.TableName },
                                    Query.Create("usp_Select_SpectrumConditions").AddParameter("@SpectrumConditions_OID", spectrumConditionsOid));

            DataHelper.FillDataset(fds);
        }


        /// <summary>
        /// Gets a list of SpectrumConditions objects from the database.
        /// </summary>
        /// <remarks>
        /// The data is loaded into all tables in the DataSet.
        /// </remarks>
        /// <param name="spectrumConditionsDs">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        public void GetAllSpectrumConditions(SpectrumConditionsDS spectrumConditionsDs)
        {
            FillDataSetParameters fds = FillDataSetParameters.Create(spectrumConditionsDs);
                          
            fds.AddFillDataSetQuery(new string[] { spectrumConditionsDs.SpectrumConditions.TableName }, 
                                    Query.Create("usp_Select_SpectrumConditions").AddParameter("@SpectrumConditions_OID", null));

            DataHelper.FillDataset(fds);
        }


        /// <summary>
        /// Gets the slots for all SpectrumConditions objects from the database.
        /// </summary>
        /// <remarks>
        /// The data is loaded into the SpectrumConditions and Slot tables in the DataSet.
        /// </remarks>
        /// <param name="spectrumConditionsDs">
        /// The DataSet into which the selected object's data will be loaded.
        /// </param>
        public void GetSlots(SpectrumConditionsDS spectrumConditionsDs, Boolean onlyActiveSlots)
        {
            if (onlyActiveSlots)
            {
                // Select slot for all spectrum conditions
                // Select only active slots
                FillDataSetParameters fds = FillDataSetParameters.Create(spectrumConditionsDs);

                fds.AddFillDataSetQuery(new string[] { spectrumConditionsDs.SpectrumConditions.TableName },
                                        Query.Create("usp_Select_SpectrumConditions_ByAllSlots"))
                    .AddFillDataSetQuery(new string[] { spectrumConditionsDs.Slot.TableName },
                                         Query.Create("usp_Select_Slot_Active"));


                DataHelper.FillDataset(fds);

                // remove spectrumConditions without slots
                for (int i = spectrumConditionsDs.SpectrumConditions.Count - 1; i >= 0; i--)
                {
                    // GetSlotRows follows the DataSet relation, so it only sees slots filled in by
                    // the active-slot query above; conditions that have only inactive slots count
                    // as empty.
                    if (spectrumConditionsDs.SpectrumConditions[i].GetSlotRows().Length == 0)
                    {
                        // Calling Delete on an Added row removes it at once, while an Unchanged
                        // row only gets marked Deleted; the AcceptChanges below then drops the
                        // rows that were marked.
                        spectrumConditionsDs.SpectrumConditions[i].Delete();
                    }
                }
                // Without this, the rows removed above would stay as pending deletes, and a later
                // save would delete those conditions in the database.
                spectrumConditionsDs.AcceptChanges();
            }
            else
            {
                // This branch keeps every condition, including ones with no slots, and leaves no
                // pending changes behind.
                FillDataSetParameters fds = FillDataSetParameters.Create(spectrumConditionsDs)
                    .AddFillDataSetQuery(new string[] { spectrumConditionsDs.SpectrumConditions.TableName }, Query.Create("usp_Select_SpectrumConditions_ByAllSlots"))
                    .AddFillDataSetQuery(new string[] { spectrumConditionsDs.Slot.TableName }, Query.Create("usp_Select_Slot"));
                DataHelper.FillDataset(
                    fds);
            }
        }


        /// <summary>
        /// Saves a SpectrumConditions object.
        /// </summary>
        /// <remarks>
        /// Updates all tables and creates a transaction internally.
        /// </remarks>
        /// <param name="spectrumConditionsDs">
        /// The DataSet containing the changed object that is to be persisted.
        /// </param>
        public void SaveSpectrumCondition(SpectrumConditionsDS spectrumConditionsDs)
        {
            Selratia.Domain.Interfaces.Persistence.IClassicTransaction tran = null;
            try
            {
                SaveSpectrumCondition(spectrumConditionsDs, ref tran);
                if (tran != null)
                    tran.Commit();
            }
            catch (Exception e)
            {
                Log.Error(e.Message, e);
                if (tran != null)
                    tran.Rollback();
                throw;
            }
        }


        /// <summary>
        /// Saves a SpectrumConditions object.
        /// </summary>
        /// <remarks>
        /// The data is saved in all tables in the Dataset.
        /// </remarks>
        /// <param name="spectrumConditionsDs">
        /// The DataSet containing the changed object that is to be persisted.
        /// </param>
        private void SaveSpectrumCondition(SpectrumConditionsDS spectrumConditionsDs, ref Selratia.Domain.Interfaces.Persistence.IClassicTransaction tran)
        {
        //-------------------------------------------------------------------------------------
        //	Calling the update on the data table in the Data Set.
        //	An update is executed on the manually inserted stored procedures.
        //-------------------------------------------------------------------------------------
            var persistentColumnsProvider = PersistentColumnsProvider.Instance;

            // The order of the list sets the order of the update parameters: SpectrumConditions
            // comes before Slot, so parent rows exist before the slots that reference them are
            // inserted.
            List<Selratia.Domain.Interfaces.Persistence.IUpdateDatasetParameter> updateParams = new List<Selratia.Domain.Interfaces.Persistence.IUpdateDatasetParameter>(3);
            
            // The insert and update columns come from the provider, so a column added to the table
            // is saved without this list being edited, while delete needs only the key.
            updateParams.Add(UpdateDatasetParameter.Create(spectrumConditionsDs.SpectrumConditions.TableName).AddInsertQuery("usp_Insert_SpectrumConditions", persistentColumnsProvider.GetColumnNames(spectrumConditionsDs.SpectrumConditions.TableName)).AddUpdateQuery("usp_Update_SpectrumConditions", persistentColumnsProvider.GetColumnNames(spectrumConditionsDs.SpectrumConditions.TableName)).AddDeleteQuery("usp_Delete_SpectrumConditions", new string[] { "SpectrumConditions_OID" }));
            // The Slot column list is fixed, and every name in it has to match both a DataTable
            // column and a procedure parameter.
            updateParams.Add(UpdateDatasetParameter.Create(spectrumConditionsDs.Slot.TableName).AddInsertQuery("usp_Insert_Slot", new string[] { "Slot_OID", "SpectrumConditions_OID", "Name", "Active", "SortOrder" }).AddUpdateQuery("usp_Update_Slot", new string[] { "Slot_OID", "SpectrumConditions_OID", "Name", "Active", "SortOrder" }).AddDeleteQuery("usp_Delete_Slot", new string[] { "Slot_OID" }));

            DataHelper.UpdateDataset(ref tran, spectrumConditionsDs, updateParams.ToArray());

            // AcceptChanges is called only after both tables have been saved without error; on
            // failure the pending changes stay, and the caller rolls back.
            spectrumConditionsDs.AcceptChanges();
        }
    }
}
