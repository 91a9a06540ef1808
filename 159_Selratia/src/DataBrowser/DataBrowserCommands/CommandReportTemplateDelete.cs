/*
 * Deletes the report templates selected in the grid from the current node's folder after a yes/no
 * confirmation. Returns true when every deletion ran, and false on No or on an exception.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.BusinessObject;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;
using Selratia.Localization.Abstractions;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandReportTemplateDelete : CommandBase
    {
        private static readonly Literals lit = Literals.Instance;

		public CommandReportTemplateDelete(string name) : base(name)
        {
        }

        public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
        {
            try
            {
                // Do you want to delete?
                if (DialogResult.Yes == Message.YesNoQuestionInvoked(Manager.Form, lit.GetLiteral("YOU_WANT_TO_DELETE")))
                {
                    // The selected rows are copied into a new dataset so that all the OIDs are
                    // captured before any deletion runs.
                    var dataSet = new Selratia.Biz.Datasets.ReportSettingsDS();
                    int[] selRows = gv.GetSelectedRows();

                    for (int i = 0; i < selRows.Length; i++)
                    {
                        dataSet.ReportSettings.ImportRow(gv.GetDataRow(selRows[i]));
                    }

                    // Walks the copies from the last to the first, deleting each through the
                    // folder OID and its own OID.
                    for (int i = dataSet.ReportSettings.Count - 1; i >= 0; i--)
                    {
                        // An exception partway through leaves the earlier deletions done and makes
                        // the method return false.
                        ReportSettingsBO.DeleteReportSettings(actualNode.FolderRow.Folder_OID, dataSet.ReportSettings[i].ReportSettings_OID);
                    }

                    return true;
                }
            }
            catch (System.Exception ex)
            {
                MessageBoxHelper.Instance.FatalError(ex);
            }
            return false;
        }
    }
}
