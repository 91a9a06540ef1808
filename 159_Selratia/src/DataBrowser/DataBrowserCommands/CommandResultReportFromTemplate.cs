/*
 * Lets the user pick a recipe report template in ReportSettingsSelectionForm and creates a report
 * with it for the result under the first selected grid row.
 */
namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Selratia.Biz.Datasets;
    using Selratia.BusinessObject;
    using Selratia.DataBrowser.SelectionForms;
    using Selratia.Ui.Message.Windows;
    using global::Microsoft.ApplicationBlocks.UIProcess;
    using Selratia.Reporting;
    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>Creates a report for the selected result from a chosen report template.</summary>
    public class CommandResultReportFromTemplate : CommandBase
    {
        #region construction

        public CommandResultReportFromTemplate(string name) : base(name)
        {
        }

        #endregion

        #region methods

        public override bool Execute(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
        {
            try
            {
                ReportSettingsSelectionForm rssf = new();
                // Only recipe report templates are offered, not the full set of report templates.
                rssf.BrowseAllReportTemplates = false;
                rssf.BrowseAllRecipeReportTemplates = true;
                // A cancelled dialog or an empty selection creates no report but still returns
                // true; only an exception returns false.
                if (rssf.ShowDialog() == DialogResult.OK && rssf.ReportSettingsRows != null &&
                    rssf.ReportSettingsRows.Length > 0)
                {
                    // When several templates are chosen, only the first one is used.
                    ReportSettingsImpl rs = new RecipeReportSettingsImpl(rssf.ReportSettingsRows[0]);
                    // Only the first selected grid row is reported, whatever the number of
                    // selected rows.
                    int[] selectedRows = gridView.GetSelectedRows();
                    ReportCreator.CreateReport(
                        RecipeImpl.CreateNew(((ResultDS.ResultRow) gridView.GetDataRow(selectedRows[0])).Result_OID),
                        rs);
                }

                return true;
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }

            return false;
        }

        #endregion
    }
}
