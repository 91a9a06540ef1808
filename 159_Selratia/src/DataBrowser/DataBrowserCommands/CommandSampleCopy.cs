/*
 * Builds the clipboard copy string for the selected samples and leaves the layout to
 * SampleCopy.GetCopyString. UserInterface stores the browser control and, for two fixed clipboard
 * keys, asks the user for a copy export format; it must run before ExecuteString. Samples are
 * gathered by OID when read from the database and as whole SampleImpl objects otherwise.
 */
namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using Selratia.Biz.Datasets;
    using Selratia.Biz.Interfaces;
    using Selratia.BusinessObject;
    using Selratia.BusinessObject.Export;
    using Selratia.Ui.Message.Windows;
    using Selratia.Domain.Constants;

    using DevExpress.XtraGrid.Views.Grid;
    using Ui = Selratia.Ui;

    public class CommandSampleCopy : CommandBase
    {
        #region attributes

        /// <summary>
        /// Chosen in the CopyExportFormat dialog. It keeps the enum's default value when the key
        /// does not bring up the dialog.
        /// </summary>
        private COPY_EXPORT_FORMAT copyExportFormat;

        private CtrlDataBrowser ctrlDataBrowser;

        #endregion

        #region construction

        public CommandSampleCopy(string name) : base(name)
        {
        }

        #endregion

        #region methods

        public override void UserInterface(CtrlDataBrowser theCtrlDataBrowser)
        {
            ctrlDataBrowser = theCtrlDataBrowser;

            // The format dialog is shown only for these two keys.
            if (stringKeyForDataCheckClipBoard == "{389DA011-80C6-4E83-9345-C258F026E991}" ||
                stringKeyForDataCheckClipBoard == "{9191E212-59E2-4091-8AF3-AE27412B93F9}")
            {
                CopyExportFormat cef = new CopyExportFormat();
                cef.ShowDialog();
                cef.Dispose();
                copyExportFormat = cef.C_E_Format;
            }
        }

        public string ExecuteString(GridView gv)
        {
            // Wraps the DevExpress view in an ISampleGridView adapter. ExecuteStringInternal
            // accepts any ISampleGridView implementation.
            ISampleGridView gridView = new DefXpressSampleGridView(gv);
            return ExecuteStringInternal(gridView);
        }

        public string ExecuteStringInternal(ISampleGridView gv)
        {
            ExportSamples export = new ExportSamples();
            int[] selRows = gv.GetSelectedRows();

            //When is from database, only guids will be stored in the clipboard. The host will have to recall the sample by oid.
            if (ctrlDataBrowser.IsFromDatabase())
            {
                // Database samples are passed as OIDs only, each at the same index as its selected
                // row.
                Guid[] samples = new Guid[selRows.Length];
                for (int i = 0; i < selRows.Length; i++)
                {
                    SampleDS.SampleRow rr = gv.GetDataRow(selRows[i]);
                    samples.SetValue(rr.Sample_OID, i);
                }

                export.AddSamples(samples);
            }
            else
            {
                //when this are simulator samples, the whole object wil be stored in the clipboard.
                foreach (int t in selRows)
                {
                    SampleDS.SampleRow rr = gv.GetDataRow(t);
                    ISample sampleImpl = new SampleImpl((SampleBO) rr.Table.DataSet, rr);
                    export.AddSample(sampleImpl, true);
                }
            }

            // Only building the copy string is guarded. Errors while reading the selected rows
            // propagate to the caller, and a guarded error returns an empty string.
            try
            {
                return SampleCopy.GetCopyString(export, stringKeyForDataCheckClipBoard,
                    copyExportFormat, DbInfo.GetXml());
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }

            return "";
        }

        #endregion
    }
}
