/*
 * Runs data browser commands on a background worker. The work handler picks one branch by the
 * runtime type of the argument and passes the grid's default view to that command, together with
 * the current tree node and the worker for several of them. The command's string result is stored
 * in the clipBoardString field, or for colorant set export in exportFileString. The dispense and
 * product template branches call methods that return nothing, so they set neither field.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selratia.Biz.Interfaces;
using Selratia.DataBrowser.DataBrowserCommands;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser
{
    public partial class CtrlDataBrowser : DevExpress.XtraEditors.XtraUserControl, IDataBrowser, ISupportInitialize
    {
        /// <summary>
        /// Both fields are set once, when the type is first initialised; because of the
        /// null-conditional call, Log stays null if ServiceLocator.ObjectFactory is null at that
        /// moment.
        /// </summary>
        private static readonly IColibriLogger Log = ServiceLocator.ObjectFactory?.Create<IColibriLogger>();
        private static readonly Literals Lit = Literals.Instance;

        /// <summary>
        /// Its shape matches TreeNodeCollection.Add(TreeNode), which returns the index of the added
        /// node.
        /// </summary>
        private delegate int AddTreeNodeCallback(TreeNode node);

        public enum WhereIsFocusEnum
        {
            FocusUnknown,
            FocusTree,
            FocusGrid,
        }

        /// <summary>
        /// Executes any command that's implemented by the BackgroundWorker.
        /// </summary>
        private void CommandWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Without a current tree node every command is skipped, even those that never use the
            // node, and clipBoardString and exportFileString keep whatever values they already
            // held.
            if (currentTreeNode == null) return;

            #region Copy Colorant Set to Clipboard
            // Only the first matching type check runs, and an argument of none of these types does
            // nothing; each "as GridView" cast hands the command null when the default view is not
            // a GridView.
            if (e.Argument is CommandColorantSetCopy)
            {
                // Colorant set copy, result copy and clone, report template copy and can clone
                // also receive currentTreeNode and the CommandWorker itself, while sample copy and
                // clone get only the view.
                clipBoardString = ((CommandColorantSetCopy)e.Argument).ExecuteString(gridDb.DefaultView as GridView, currentTreeNode, CommandWorker);
            }

            else if (e.Argument is CommandSampleCopy)
            {
                clipBoardString = ((CommandSampleCopy)e.Argument).ExecuteString(gridDb.DefaultView as GridView);
            }

            else if (e.Argument is CommandSampleClone)
            {
                clipBoardString = ((CommandSampleClone)e.Argument).ExecuteString(gridDb.DefaultView as GridView);
            }

            else if (e.Argument is CommandResultCopy)
            {
                clipBoardString = ((CommandResultCopy)e.Argument).ExecuteString(gridDb.DefaultView as GridView, currentTreeNode, CommandWorker);
            }

            else if (e.Argument is CommandResultClone)
            {
                clipBoardString = ((CommandResultClone)e.Argument).ExecuteString(gridDb.DefaultView as GridView, currentTreeNode, CommandWorker);
            }

            else if (e.Argument is CommandResultDispense)
            {
                // Dispensing sets neither string. The command takes the focused recipe's OID and
                // hands the recipe to tinting itself.
                if (gridDb.DefaultView is GridView gridView &&
                    gridView.GetDataRow(gridView.FocusedRowHandle) is Selratia.Biz.Datasets.ResultDS.ResultRow resultRow)
                {
                    ((CommandResultDispense)e.Argument).Execute(resultRow.Result_OID);
                }
            }

            else if (e.Argument is CommandColorantSetExport)
            {
                // Export is the only branch that writes exportFileString instead of
                // clipBoardString.
                exportFileString = ((CommandColorantSetExport)e.Argument).ExecuteString(gridDb.DefaultView as GridView, currentTreeNode, CommandWorker);
            }

            else if(e.Argument is CommandReportTemplateCopy)
            {
                clipBoardString = ((CommandReportTemplateCopy)e.Argument).ExecuteString(gridDb.DefaultView as GridView, currentTreeNode, CommandWorker);
            }

            else if (e.Argument is CommandCanClone)
            {
                clipBoardString = ((CommandCanClone)e.Argument).ExecuteString(gridDb.DefaultView as GridView, currentTreeNode, CommandWorker);
            }            

            else if (e.Argument is CommandProductTemplateCopy)
            {
                ((CommandProductTemplateCopy)e.Argument).CopyToClipboard(gridDb.DefaultView as GridView);
            }

            else if (e.Argument is CommandProductTemplateCut)
            {
                ((CommandProductTemplateCut)e.Argument).CutToClipboard(gridDb.DefaultView as GridView);
            }

            else if (e.Argument is CommandProductTemplateExportToClipboard)
            {
                ((CommandProductTemplateExportToClipboard)e.Argument).ExportToClipboard(gridDb.DefaultView as GridView);
            }
            #endregion
        }
    }
}
