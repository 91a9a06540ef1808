/*
 * Exports the results selected in the data browser grid to XML through
 * ImporterExporter.RecipeToXml. All blobs of each selected row are loaded, and the result records
 * are then re-selected by OID from the grid's ResultBO. Each record gets a DependingSamples column
 * holding the XML of its samples before the set is exported with the current node's folder.
 */
namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using Selratia.Biz.Datasets;
    using Selratia.BusinessLayer;
    using Selratia.BusinessObject;
    using Selratia.DataLayer.SharedBlob;
    using Selratia.ImportExportUI;
    using Selratia.Ui.Message.Windows;

    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>Exports the selected results to xml.</summary>
    public class CommandResultExport : CommandBase
    {
        #region attributes

        /// <summary>
        /// Holds the result set of the most recent export and is replaced on each Execute.
        /// </summary>
        private ResultDS resultDs;

        #endregion

        #region construction

        public CommandResultExport(string name) : base(name)
        {
        }

        #endregion

        #region methods

        public override bool Execute(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
        {
            try
            {
                // The folder business object wraps the dataset that owns the current node's folder
                // row.
                FolderBO folderBo = new(actualNode.FolderRow.Table.DataSet as FolderDS);
                DataView dataView = gridView.DataSource as DataView;

                int[] arr = gridView.GetSelectedRows();
                Guid[] arrGuids = new Guid[arr.Length];

                for (int i = 0; i < arr.Length; i++)
                {
                    ResultDS.ResultRow rr = (ResultDS.ResultRow) gridView.GetDataRow(arr[i]);
                    arrGuids.SetValue(rr.Result_OID, i);
                    // Blobs are loaded and preloaded on each grid row before the results are
                    // re-selected by OID.
                    InplaceBlobber.Instance.LoadAllBlobs(rr);
                    InplaceBlobber.Instance.PreloadAllBlobs(rr);
                }

                // The grid's DataView table must belong to a ResultBO; otherwise the cast throws
                // and the exception reaches the fatal error handler.
                ResultBO resultBo = (ResultBO) dataView!.Table.DataSet;
                resultDs = resultBo.SelectResults_ByResult(arrGuids);
                // Added without a type, so it is a string column that holds each result's sample
                // XML text.
                resultDs.Result.Columns.Add("DependingSamples");
                foreach (var resultRow in resultDs.Result)
                {
                    SampleDS sampleDs = Samples.GetSamplesByResult(resultRow);
                    resultRow["DependingSamples"] = sampleDs.GetXml();
                }

                ImporterExporter importerExporter = new ImporterExporter();

                importerExporter.RecipeToXml(resultDs, folderBo, true, FileMode.Create);

                return true;
            }
            catch (Exception exception)
            {
                // Errors are shown as fatal, and the command returns false.
                MessageBoxHelper.Instance.FatalError(exception);
            }

            return false;
        }

        #endregion
    }
}
