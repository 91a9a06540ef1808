/*
 * Saves the tinting controller's production data, result, sample and custom properties on a
 * background worker, reporting progress from 10 to 100. The caller must set TintingController,
 * NewRecipeName and NewRecipeFolderOid before the worker runs. UnsecureDoit decides whether to
 * update the existing result in place or to save it as a new result with fresh identifiers and its
 * own copy of the target sample. It then links the production-data row to that result and to a
 * production folder that mirrors the result folder's path. The sample, result, custom properties
 * and production data are saved in that order, and the controller's state is then set to Changed
 * and its change event raised.
 */
using System;
using static Selratia.BusinessLayer.Samples;
using static Selratia.BusinessLayer.Results;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.Biz.Tinting;
using Selratia.Data.DataBrowser;
using Selratia.DataLayer;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Framework.SequentialGuids;
using Selratia.Persistence.SqlServer.Legacy;
using Selratia.Ui.Message.Windows;
using Selratia.Utils;


namespace Selratia.Tinting
{
    class BackgroundSaver : SimpleBackgroundWorker
    {
        TintingController tintingController;
        string newRecipeName;
        Guid newRecipeFolderOid;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TintingController TintingController
        {
            [DebuggerStepThrough] get { return tintingController; }
            [DebuggerStepThrough] set { tintingController = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid NewRecipeFolderOid
        {
            [DebuggerStepThrough] get { return newRecipeFolderOid; }
            [DebuggerStepThrough] set { newRecipeFolderOid = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string NewRecipeName
        {
            [DebuggerStepThrough] get { return newRecipeName; }
            [DebuggerStepThrough] set { newRecipeName = value; }
        }

        /// <summary>
        /// Any exception is shown through MessageBoxHelper instead of leaving the worker, and the
        /// remaining steps after the failing one are not run.
        /// </summary>
        public override void DoIt()
        {
            try
            {
                UnsecureDoit();
            }
            catch (Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }           
        }

        public void UnsecureDoit()
        {
            ReportProgress(10);

            // A production-data row without an identity gets one here, because
            // SaveCustomProperties later keys the production-data properties on
            // ProductionData_OID.
            if (tintingController.ProductionData.DataRow.ProductionData_OID == Guid.Empty)
            {
                tintingController.ProductionData.DataRow.ProductionData_OID = SequentialGuidCreator.NewGuid();
            }

            ReportProgress(20);

            // Only the first Result row is used, so the result dataset must hold at least one row.
            var resultRow = ((ResultDS)tintingController.Result).Result[0];

            // In this branch the result keeps its identifiers and folder check is skipped; only
            // the result type, recipe type and sample type are rewritten before saving.
            if (resultRow.ResultType == 999)
            {
                resultRow.ResultType = 1;
                resultRow.RecipeType = 4;
                ((SampleDS)tintingController.SampleBo).Sample[0].SampleType = 9;
            }
            else if (tintingController.PdLifecycleState == TintingController.PdLifecycleStates.New ||
                     resultRow.IsFolder_OIDNull() ||
                     resultRow.Folder_OID != NewRecipeFolderOid ||
                     tintingController.ProductionData.DataRow.ResultName != newRecipeName)
            {
                ((SampleDS)tintingController.SampleBo).CreateNewGuids();
                ((SampleDS)tintingController.SampleBo).Sample[0].SampleType = 9;

                // Reached when the production data is new, the result has no folder, or its folder
                // or the production data's result name differs from the requested ones. Accepting
                // changes and then flagging the row Added makes the save insert a new result
                // instead of updating the original row.
                resultRow.AcceptChanges();
                resultRow.SetAdded();

                // The new result gets its own saved copy of the target sample, so it does not
                // share the original result's target sample.
                var guid = CopySample(resultRow.Target_Sample_OID);

                ReportProgress(30);

                resultRow.Result_OID = SequentialGuidCreator.NewGuid();
                resultRow.Sequence = 1;

                resultRow.ModificationDate = DateTime.UtcNow;
                resultRow.CreationDate = DateTime.UtcNow;
                resultRow.ColibriUser = ObjectFactory.Create<IUserState>().GetUserId();
                resultRow.Predicted_Sample_OID = ((SampleDS)tintingController.SampleBo).Sample[0].Sample_OID;
                resultRow.SetPhysical_Sample_OIDNull();
                resultRow.Target_Sample_OID = guid;
                // The default Guid string is 36 characters, so this takes its last 12 hex digits;
                // for example a Result_OID ending in -0123456789ab gives the code 0123456789AB.
                resultRow.ResultCode = resultRow.Result_OID.ToString().Substring(24, 12).ToUpper();
                resultRow.RecipeType = 4;

                // The production-data row is re-flagged as Added and given a new OID, so saving
                // inserts a new record rather than overwriting the one tied to the old result.
                tintingController.ProductionData.DataRow.AcceptChanges();
                tintingController.ProductionData.DataRow.SetAdded();

                tintingController.ProductionData.DataRow.ProductionData_OID = SequentialGuidCreator.NewGuid();
            }
            else
            {
                // The existing result is reused with its identifiers unchanged, so only the
                // progress step differs from the other branches.
                ReportProgress(25);
            }

            ReportProgress(30);

            tintingController.ProductionData.DataRow.ResultName = newRecipeName;
            tintingController.ProductionData.DataRow.Result_OID = resultRow.Result_OID;
            tintingController.ProductionData.DataRow.ResultSequence = resultRow.Sequence;
            tintingController.ProductionData.DataRow.ProducedDate = DateTime.UtcNow;

            // The production folder is derived from the requested recipe folder's path, not from
            // the result row's current Folder_OID, which is updated only later.
            var folderOid = GetOrCreateProductionFolder(newRecipeFolderOid);

            tintingController.ProductionData.DataRow.Folder_OID = folderOid;

            ReportProgress(40);

            var sao = new SampleDO();

            foreach (var solidRecipeRow in ((SampleDS)tintingController.SampleBo).SolidRecipe)
            {
                // Deleted rows are skipped because setting a field on a deleted DataRow throws.
                if (solidRecipeRow.RowState != DataRowState.Deleted)
                {
                    solidRecipeRow.FormulationConcentration_1 = 0.0;
                }
            }

            UpdatePreparation.UnchangeChanges((DataSet)tintingController.SampleBo);

            // The sample is saved only if changes remain after UnchangeChanges, and timestamps are
            // refreshed only in that case.
            if (((DataSet)tintingController.SampleBo).HasChanges())
            {
                UpdateTimestamps((SampleDS)tintingController.SampleBo);
                sao.SaveSamples((SampleDS)tintingController.SampleBo);
            }

            ReportProgress(50);

            // Line breaks are stripped only from the result's name; for example "Red\r\nMix"
            // becomes "RedMix". The production data's ResultName set above keeps the unmodified
            // text.
            resultRow.Name = newRecipeName.Replace("\n", string.Empty).Replace("\r", string.Empty);
            resultRow.Folder_OID = NewRecipeFolderOid;

            UpdatePreparation.UnchangeChanges(resultRow);

            if (((DataSet)tintingController.Result).HasChanges())
            {
                // ModificationDate is set only after the change check, so setting it cannot by
                // itself cause an otherwise unchanged result to be saved.
                resultRow.ModificationDate = DateTime.UtcNow;
                SaveResults((ResultDS)tintingController.Result);
            }

            ReportProgress(60);

            // This runs after ProductionData_OID and Result_OID have their final values, because
            // every property row is re-keyed to them.
            SaveCustomProperties();
            ReportProgress(70);

            ((ProductionDataSet)tintingController.ProductionData.ParentSet).SaveWoDelete(); // SAVE!
            ReportProgress(80);

            // Setting the state to Changed means a later save no longer takes the new-result
            // branch on account of a New lifecycle state.
            tintingController.PdLifecycleState = TintingController.PdLifecycleStates.Changed;
            ReportProgress(90);

            tintingController.FireProductionDataChanged();

            ReportProgress(100);
        }

        /// <summary>
        /// Loads the sample with the given OID, gives the copy new identifiers, saves it and
        /// returns the copy's sample OID.
        /// </summary>
        static Guid CopySample(Guid oid)
        {
            var sao = new SampleDO();
            var dataset = new SampleDS();
            sao.GetSample(dataset, oid);
            var bo = new SampleBO(dataset);
            bo.CreateNewGuids();
            sao.SaveSamples(bo);
            return bo.Sample[0].Sample_OID;
        }

        /// <summary>
        /// Production-data properties are moved onto the current production data record, and recipe
        /// properties onto the current result with the default sequence. A row that belonged to
        /// another record gets a new Property_OID and is re-flagged as Added, so it is inserted for
        /// the current record instead of rewriting the original row. For example, after a new
        /// result is created, every recipe property row still carries the old Result_OID and is
        /// therefore inserted again under the new one.
        /// </summary>
        void SaveCustomProperties()
        {
            foreach (PropertiesDS.PropertyRow row in ((PropertySet)tintingController.CustomPdProperties.PropertySet).DataTable.Rows)
            {
                if (row.Record_OID != tintingController.ProductionData.DataRow.ProductionData_OID)
                {
                    row.Property_OID = SequentialGuidCreator.NewGuid();
                    row.AcceptChanges();
                    row.SetAdded();
                }

                row.Record_OID = tintingController.ProductionData.DataRow.ProductionData_OID;
                row.Record_Sequence = CustomPropertyConstants.DEFAULT_SEQUENCE;
            }

            foreach (PropertiesDS.PropertyRow row in ((PropertySet)tintingController.CustomRecipeProperties.PropertySet).DataTable.Rows)
            {
                if (row.Record_OID != tintingController.ProductionData.DataRow.Result_OID ||
                    row.Record_Sequence != CustomPropertyConstants.DEFAULT_SEQUENCE)
                {
                    row.Property_OID = SequentialGuidCreator.NewGuid();
                    row.AcceptChanges();
                    row.SetAdded();
                }

                row.Record_OID = tintingController.ProductionData.DataRow.Result_OID;
                row.Record_Sequence = CustomPropertyConstants.DEFAULT_SEQUENCE;
            }

            using (var customPropertiesDo = new CustomPropertiesDO())
            {
                customPropertiesDo.SaveProperty(tintingController.CustomPdProperties.DataSet);
                customPropertiesDo.SaveProperty(tintingController.CustomRecipeProperties.DataSet);
            }
        }

        /// <summary>
        /// Looks up the path of the given result folder in the result folder tree, then returns the
        /// OID of the folder that CreateFolderPath yields for that same path in the production-data
        /// folder tree, keeping both trees parallel.
        /// </summary>
        private Guid GetOrCreateProductionFolder(Guid resultFolderOid)
        {
            var tree = tintingController.CreateResultFolderTree();

            var resultFolderPath = TintingController.GetFolderPath(tree, resultFolderOid);

            var folderDo = new FolderDO();
            var folderBo = new FolderBO();
            folderDo.GetFolders(folderBo, FolderType.ProductionData);

            var productionFolderTree = Folder.CreateFolderTree(folderBo, FolderType.ProductionData);

            return productionFolderTree
                .CreateFolderPath(resultFolderPath)
                .FolderRow.Folder_OID;
        }
    }
}
