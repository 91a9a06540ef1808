/*
 * Renames the result under the first selected grid row through a NameEditForm opened at the mouse
 * position. A new name that passes IsNameUniqueInParentFolder is written to the grid row and to
 * every row of the full result set read by OID. That set is then saved and the grid refreshed.
 */
namespace Selratia.DataBrowser.DataBrowserCommands
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using Selratia.Biz.Datasets;
    using Selratia.BusinessLayer;
    using Selratia.BusinessObject;
    using Selratia.Controls.UI;
    using Selratia.Ui.Message.Windows;
    using DevExpress.XtraGrid.Views.Grid;

    using System.Drawing;

    /// <summary>
    /// change recipe name
    /// </summary>
    public class CommandResultRename : CommandBase
    {
        public CommandResultRename(string name) : base(name)
        {
        }

        public void Execute(GridView gv, Point mouseLocation, BackgroundWorker worker)
        {
            try
            {
                int[] arr = gv.GetSelectedRows();
                ResultDS resultDsTemp = (ResultDS) ((DataView) gv.DataSource).Table.DataSet;
                // Only the first selected row is renamed, even when several rows are selected.
                ResultDS.ResultRow rr = (ResultDS.ResultRow) gv.GetDataRow(arr[0]);
                // A null Name is passed to the editor as an empty string.
                string name = rr.IsNameNull() ? "" : rr.Name;

                NameEditForm f = new NameEditForm(resultDsTemp, name, rr.Result_OID);
                f.Location = mouseLocation;
                f.IgnorePreviousFormLocation = true;
                f.ShowDialog();

                // When NewName is null, nothing is changed.
                if (f.NewName != null)
                {
                    // A temporary ResultImpl carrying the new name runs the uniqueness check, and
                    // a duplicate name is dropped without a message.
                    if (new ResultImpl(rr.Result_OID) {Name = f.NewName}.IsNameUniqueInParentFolder())
                    {
                        rr.Name = f.NewName;
                        //to be safe, get the full resultset
                        ResultDS resultDs = Results.GetResult(rr.Result_OID);
                        // Every row of the result gets the new name before SaveResults stores
                        // them, not only the grid row.
                        foreach (ResultDS.ResultRow r in resultDs.Result)
                        {
                            r.Name = f.NewName;
                        }

                        Results.SaveResults(resultDs);
                        gv.GridControl.RefreshDataSource();
                    }
                }

                // The form is disposed whether or not the rename was applied.
                f.Dispose();
            }
            catch (Exception exception)
            {
                MessageBoxHelper.Instance.FatalError(exception);
            }
        }
    }
}
