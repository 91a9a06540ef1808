/*
 * Copies a data-browser folder and its child folders into a string produced by an exporter chosen
 * for the folder's content. UserInterface runs first. For clipboard keys other than three listed
 * ones, it shows a dialog and stores the chosen format in the static copyExportFormat field, so
 * that choice carries over to later Execute calls on any instance. Execute loads the selected
 * folder with its children and dispatches on stringKeyForDataCheckClipBoard to a sample, recipe,
 * template, QC job or report template exporter. Each exporter gets the database info XML, and the
 * sample and recipe exporters also get CxF export callbacks. Exceptions go to a caller-supplied
 * handler, and the result is then the empty string.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Selratia.BusinessLayer;
using Selratia.BusinessObject;
using Selratia.Biz.Datasets;
using Selratia.DataBrowser.DataBrowserCommands.FolderDsExport;
using Selratia.Data;
using Selratia.Data.DataBrowser;
using Selratia.DataImport.CxF3Converter;
using Selratia.DataImport.CxFConverter;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Constants;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Permissions;
using Selratia.Ui.Message.Windows;
using System.IO.Compression;
using Expression = System.Linq.Expressions.Expression;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Selratia.DataBrowser.DataBrowserCommands
{
	public class CommandFolderCopy : CommandBase
	{
		#region Fields

		/// <summary>
		/// Static, so it is shared by every instance. The last format picked in UserInterface is
		/// the one that later Execute, CopyTemplateFolder, CopyRecipeFolder and GetResultDataSet
		/// calls read. Until a dialog has been shown, it holds the enum's zero value.
		/// </summary>
		private static COPY_EXPORT_FORMAT copyExportFormat;

		public static readonly string[] DependentSampleNames = new string[] { "Backing_Sample_OID", "Whitebase_SampleOID", "Fulltone_Sample_OID", "Grouping_Sample_OID", "Master_Sample_OID" };

		#endregion

		#region Constructor

		public CommandFolderCopy(string name)
			: base(name)
		{
        }
		#endregion

		#region Selratia.DataBrowser.Commands.ICommand Members

		/// <summary>
		/// Runs before Execute to settle the export format. For the three keys in the first case
		/// group no dialog appears, and copyExportFormat keeps whatever an earlier call left in it.
		/// Every other key shows the modal format dialog.
		/// </summary>
		public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
		{
            switch (stringKeyForDataCheckClipBoard)
			{
				case "{741383AF-E62A-4A1A-A8DC-51AD4583BBE7}":
				case "{F7319112-3AF3-40AA-B357-E50F01DD8B92}":
                case "{7229F511-33E7-4DAC-963A-73F9FF61FEB9}":
                    break;
				default:
				{
                    var copyExportFormatDialog = new CopyExportFormat();
                    // For this key the quality-control option is turned off before the dialog
                    // opens. Execute sends the same key to CopyRecipeFolder.
                    if (stringKeyForDataCheckClipBoard == "{772E3E1C-9BB8-4EED-A884-6ADAD2D6589B}")
                    {
                        copyExportFormatDialog.EnableQualityControl = false;
                    }
					copyExportFormatDialog.ShowDialog();
					copyExportFormatDialog.Dispose();
                    copyExportFormat = copyExportFormatDialog.C_E_Format;
					break;
				}
			}
		}
        /// <summary>
        /// Overload that reports any exception through the fatal-error message box and otherwise
        /// behaves like the handler overload below.
        /// </summary>
        public string Execute(SelratiaNode actualNode, BackgroundWorker worker)
        {
            return Execute(actualNode, ex =>
            {
                MessageBoxHelper.Instance.FatalError(ex);
            });
        }
        public string Execute(SelratiaNode actualNode, OverrideFatalError overrideFatalError)
        {
            try
            {
                FolderDS.FolderRow selectedFolderRow = actualNode.FolderRow;

                // Wraps the whole dataset that owns the selected row, so the child lookup can walk
                // the complete folder tree and not just the one row.
                FolderBO allFolderDs = new FolderBO((FolderDS)selectedFolderRow.Table.DataSet);
                // s1 holds the selected folder and its descendants, and each exporter below works
                // on this subset only.
                FolderDS s1 = allFolderDs.SelectFolderWithChildFolder(selectedFolderRow.Folder_OID);

                // The five keys in the first group all go to the sample exporter, which also
                // receives the key itself. A key that matches no case falls through to the
                // empty-string return.
                switch (stringKeyForDataCheckClipBoard)
                {
                    case "{87673B62-BEAF-4D48-9F3F-222CBAA27C5E}":
                    case "{34D01C60-5339-4F58-9908-8CF40D83146C}":
                    case "{412E06DC-B54E-4087-A263-C5220564329F}":
                    case "{369615C5-7454-44a8-A539-D42FE76261DA}":
                    case "{4E94D1E7-677C-415E-8BD5-D1D12FD9B652}":
                        return CopySampleFolder(s1, copyExportFormat, stringKeyForDataCheckClipBoard, DbInfo.GetXml());

                    case "{772E3E1C-9BB8-4EED-A884-6ADAD2D6589B}":
                        return CopyRecipeFolder(s1);

                    case "{741383AF-E62A-4A1A-A8DC-51AD4583BBE7}":
                        return CopyTemplateFolder(s1);

                    case "{7229F511-33E7-4DAC-963A-73F9FF61FEB9}":
                        return CopyQcJobFolder(s1);

                    case "{F7319112-3AF3-40AA-B357-E50F01DD8B92}":
                        return CopyReportTemplateFolder(s1);
                }
            }
            catch (Exception e)
            {
                overrideFatalError.Invoke(e);
            }
            // Reached both after the handler has run for an exception and for an unmatched key, so
            // the return value alone does not tell the two apart.
            return "";
        }
        internal string CopyReportTemplateFolder(FolderDS fds)
        {
            return ReportTemplateFolderDsExport.CopyReportTemplateFolder(fds, stringKeyForDataCheckClipBoard,
                DbInfo.GetXml());
        }
        internal string CopyTemplateFolder(FolderDS fds)
        {
            return TemplateFolderDsExport.CopyTemplateFolder(fds, stringKeyForDataCheckClipBoard, copyExportFormat,
                                                             DbInfo.GetXml());
        }
        /// <summary>
        /// Warnings from the recipe export are shown as information message boxes.
        /// </summary>
        internal string CopyRecipeFolder(FolderDS fds)
        {
            return CopyRecipeFolder(fds, m => { MessageBoxHelper.Instance.Information(m); });
        }
        /// <summary>
        /// Hands over the static format together with both the CxfExport and Cxf3Export callbacks.
        /// Which callback runs is decided inside RecipeFolderDsExport.
        /// </summary>
        internal string CopyRecipeFolder(FolderDS fds, OverrideErrorOrWarning overrideErrorOrWarning)
        {
            return RecipeFolderDsExport.CopyRecipeFolder(fds, overrideErrorOrWarning, copyExportFormat,
                                                         CxfExport, Cxf3Export,
                                                         stringKeyForDataCheckClipBoard,
                                                         DbInfo.GetXml());
        }
        internal string CopyQcJobFolder(FolderDS fds)
        {
            return QcJobFolderDsExport.CopyQcJobFolder(fds, DbInfo.GetXml());
        }
        /// <summary>
        /// Takes format, key and database XML as arguments instead of reading the instance and
        /// static fields, and shows warnings as information message boxes.
        /// </summary>
        internal string CopySampleFolder(FolderDS fds, COPY_EXPORT_FORMAT copyExportFormatInternal, string stringKeyForDataCheckClipBoardInternal, string dbInfoXml)
        {
            return CopySampleFolder(fds, copyExportFormatInternal, stringKeyForDataCheckClipBoardInternal, dbInfoXml, m =>
            {
                MessageBoxHelper.Instance.Information(m);
            });
        }
        /// <summary>
        /// The sample exporter is given only the CxF callback, whereas the recipe path also
        /// receives Cxf3Export.
        /// </summary>
        internal string CopySampleFolder(FolderDS fds, COPY_EXPORT_FORMAT copyExportFormatInternal, string stringKeyForDataCheckClipBoardInternal, string dbInfoXml, OverrideErrorOrWarning overrideErrorOrWarning)
        {
            return SampleFolderDsExport.CopySampleFolder(fds, copyExportFormatInternal, stringKeyForDataCheckClipBoardInternal, dbInfoXml, overrideErrorOrWarning, CxfExport);
        }

        /// <summary>
        /// Matches the callback shape the exporters expect and turns the whole SampleBO into CxF
        /// text through CxFImport.ExportToCxf.
        /// </summary>
        private string CxfExport(SampleBO allSamplesDs, OverrideErrorOrWarning overrideErrorOrWarning)
        {
            return CxFImport.ExportToCxf(allSamplesDs);
        }
        /// <summary>
        /// Same callback shape for CxF3, with the spot-ink flag forwarded to CxF3Export.Export.
        /// </summary>
        private string Cxf3Export(SampleBO sampleBo, OverrideErrorOrWarning overrideErrorOrWarning, bool useSpotInkCharacterization)
        {
            return CxF3Export.Export(sampleBo, useSpotInkCharacterization);
        }

        /// <summary>
        /// Merges the results of every folder in fds into one ResultDS and, in Default format,
        /// pulls in related result rows. It then loads blobs and stores each result's samples as
        /// XML in an added DependingSamples column, which GetSampleBo reads back.
        /// </summary>
        private static ResultDS GetResultDataSet(FolderDS fds)
		{
			var blobber = DataLayer.SharedBlob.InplaceBlobber.Instance;

			var rds = new ResultDS();

            foreach (FolderDS.FolderRow folderRow in fds.Folder)
            {
                DataSetHelper.FastMerge(rds, Results.GetResultByFolder(folderRow.Folder_OID));
            }

            // Related results are loaded only in Default format. Any other format keeps just the
            // rows found directly in the folders.
            if (copyExportFormat == COPY_EXPORT_FORMAT.Default)
            {
                // iterator must be reverse, because the order of the results is:
                // result - last rst result (r3) - rst transform (r2) - rst output(r1) 
                for (int i = rds.Result.Count - 1; i >= 0; i--)
                {
                    ResultDS.ResultRow row = rds.Result[i];

                    // Rows with Sequence above 1 have their related results loaded by
                    // ResultDO.GetResult, which appends them to rds.
                    if (row.Sequence > 1)
                    {
                        // startCount marks where the appended rows begin. For example, with 4 rows
                        // where GetResult adds 2, indices 4 and 5 are retagged. Because new rows
                        // land past the end, the backward loop over i only ever visits original
                        // rows.
                        int startCount = rds.Result.Count;
						using (var rdo = new DataLayer.ResultDO())
						{
							rdo.GetResult(rds, row.Result_OID);
						}

                        for (int j = startCount; j < rds.Result.Count; j++)
                        {
                            // Loaded rows take the folder of the result that pulled them in, so
                            // they stay grouped with it.
                            rds.Result[j].Folder_OID = row.Folder_OID;
                        }
                    }
                }
                // Marks the appended rows and Folder_OID edits as unchanged.
                rds.AcceptChanges();
            }

			// Blobs are first preloaded in bulk for all rows, then loaded row by row.
			blobber.PreloadAllBlobs(rds.Result);
			foreach (ResultDS.ResultRow resultRow in rds.Result)
			{
				blobber.LoadAllBlobs(resultRow);
            }

            // An untyped column is added to carry, per result, the XML of its samples. Shared
            // blobs are loaded before that XML is taken.
            rds.Result.Columns.Add("DependingSamples");
            foreach (ResultDS.ResultRow resultRow in rds.Result)
			{
				SampleDS sampleDs = Samples.GetSamplesByResult(resultRow);
				DataLayer.SharedBlob.SharedBlobManager.LoadSharedBlobIfNeeded(sampleDs.Sample);
                resultRow["DependingSamples"] = sampleDs.GetXml();
            }
            return rds;
		}
        /// <summary>
        /// Fills one ReportSettingsDS with the report settings of every folder in fds, reusing a
        /// single ReportSettingsDO, then preloads their blobs.
        /// </summary>
        private static ReportSettingsDS GetReportSettingsDataSet(FolderDS fds)
        {
            var blobber = DataLayer.SharedBlob.InplaceBlobber.Instance;

            var rsds = new ReportSettingsDS();
            var rso = new DataLayer.ReportSettingsDO();
            foreach (FolderDS.FolderRow folderRow in fds.Folder)
            {
                // A fresh dataset is filled for each folder and merged, so rows from all folders
                // accumulate in rsds.
                var rds = new ReportSettingsDS();
                rso.GetReportSettingsByFolder(rds, folderRow.Folder_OID);
                DataSetHelper.FastMerge(rsds, rds);
            }
            rso.Dispose();
            blobber.PreloadAllBlobs(rsds.ReportSettings);

            return rsds;
        }

        /// <summary>
        /// Wraps the samples gathered by GetSampleBo in a CVizSampleBO.
        /// </summary>
        private static CVizSampleBO ColorVizCopyRule(ResultDS resultDs)
        {
            return new CVizSampleBO(GetSampleBo(resultDs));
        }
        /// <summary>
        /// Rebuilds a SampleBO from the DependingSamples XML stored on each result row by
        /// GetResultDataSet.
        /// </summary>
        private static SampleBO GetSampleBo(ResultDS resultDs)
        {
            var sampleBo = new SampleBO();
            FastDataSetMerger merge = new FastDataSetMerger(sampleBo);

            DataRow prevRow = null;
            DataView view = new DataView(resultDs.Result);
            // Groups rows by Result_OID with the highest Sequence first, so the first row of each
            // group is the one processed.
            view.Sort = "Result_OID, Sequence DESC";
            for (int i = 0; i < view.Count; i++)
            {
                DataRow row = view[i].Row;
                // only evaluate all samples for one result
                if ((prevRow == null) || !Equals(row["Result_OID"], prevRow["Result_OID"]))
                {
                    SampleBO currResultSamples = new SampleBO();
                    currResultSamples.ReadXml(new XmlTextReader(new StringReader((string)row["DependingSamples"])));

                    for (int j = 0; j < currResultSamples.Sample.Count; j++)
                    {
                        // Samples of SampleType 1 are merged only once across all results. For
                        // example, a sample shared by two results is added for the first result
                        // only.
                        if (currResultSamples.Sample[j].SampleType == 1
                            && sampleBo.Sample.FindBySample_OID(currResultSamples.Sample[j].Sample_OID) == null)
                        {

                            SampleDS newSampleDs = currResultSamples.SelectSamples_BySample_OID(new[] { currResultSamples.Sample[j].Sample_OID });
                            merge.Merge(newSampleDs);
                        }
                    }
                    // The result's own physical sample is added, or, when there is none, its
                    // predicted sample. Either way the sample is renamed to the result's name.
                    if (!((ResultDS.ResultRow)row).IsPhysical_Sample_OIDNull())
                    {
                        // a physical result
	                    SampleDS newSampleDs =
		                    currResultSamples.SelectSamples_BySample_OID(new[] { ((ResultDS.ResultRow) row).Physical_Sample_OID });
                        // The referenced sample must exist in this result's XML, otherwise
                        // Sample[0] throws.
                        newSampleDs.Sample[0].Name = ((ResultDS.ResultRow)row).Name;
                        merge.Merge(newSampleDs);
                    }
                    else if (!((ResultDS.ResultRow)row).IsPredicted_Sample_OIDNull())
                    {
                        // a predicted result
	                    SampleDS newSampleDs =
		                    currResultSamples.SelectSamples_BySample_OID(new[] { ((ResultDS.ResultRow) row).Predicted_Sample_OID });
                        newSampleDs.Sample[0].Name = ((ResultDS.ResultRow)row).Name;
                        merge.Merge(newSampleDs);
                    }
                }
                // prevRow advances on every row, so later rows with the same Result_OID are
                // skipped.
                prevRow = row;
            }

            return sampleBo;
        }
        #endregion
    }
}
