/*
 * Builds a report for the result under the first selected grid row. When the command's Tag holds a
 * PrintSettingsType, the user's print settings of that type are read through the persistence
 * manager's connection string and passed to ReportCreator. Otherwise ReportCreator.CreateReport is
 * called with the recipe alone.
 */
namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using System.ComponentModel;
    using Selratia.Biz.Datasets;
    using Selratia.BusinessObject;
    using Selratia.Biz.LocalSettings;
    using Selratia.Biz.LocalSettings.Windows;
    using Selratia.BusinessLayer;
    using Selratia.Ui.Message.Windows;
    using global::Microsoft.ApplicationBlocks.UIProcess;
    using Selratia.Reporting;

    using DevExpress.XtraGrid.Views.Grid;

    /// <summary>Creates a report for the selected result.</summary>
    public class CommandResultReport : CommandBase
    {
        #region construction

        public CommandResultReport(string name) : base(name)
        {
        }

        #endregion

        #region methods

        public override bool Execute(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
        {
            try
            {
                int[] selectedRows = gridView.GetSelectedRows();
                // Only the first selected row is reported, and RecipeImpl is created from its
                // result OID.
                RecipeImpl recipeImpl =
                    RecipeImpl.CreateNew(((ResultDS.ResultRow) gridView.GetDataRow(selectedRows[0])).Result_OID);

                if (Tag is PrintSettingsType)
                {
                    PrintSettingsType pst = (PrintSettingsType) Tag;

                    // The print settings are looked up per user and per print settings type.
                    PrintSettings rs = UserSettings.Instance.GetPrintSettings(
                        SelratiaPersistenceManager.Instance.ConnectionString, pst);

                    ReportCreator.CreateReport(recipeImpl, rs);
                }
                else
                {
                    ReportCreator.CreateReport(recipeImpl);
                    return true;                    
                }
            }
            catch (Exception exception)
            {
                // Exceptions are shown as fatal errors and end in false.
                MessageBoxHelper.Instance.FatalError(exception);
            }

            return false;
        }

        #endregion
    }
}
