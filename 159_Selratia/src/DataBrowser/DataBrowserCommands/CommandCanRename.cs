/*
 * Renames the first selected can in a grid. The row is matched by OID to the list held by a Cans
 * object, and a name dialog is shown at the mouse position. A changed name is saved through Cans
 * and copied back to the grid row.
 */
using System;
using System.ComponentModel;
using System.Data;
using Selratia.Biz.Datasets;
using Selratia.Controls.UI;
using Selratia.Data.Tinting;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class CommandCanRename : CommandBase
{
    public CommandCanRename(string name)
        : base(name)
    {
    }

    public void Execute(GridView gv, System.Drawing.Point mouseLocation, BackgroundWorker worker)
    {
        try
        {
            // Only the first selected row is used; an empty selection throws here and the catch
            // shows the error.
            var rowsh = gv.GetSelectedRows();
            var ds = (TintingDS) ((DataView) gv.DataSource).Table?.DataSet;

            var cdRow = gv.GetDataRow(rowsh[0]) as TintingDS.CanDataRow;

            if (cdRow != null)
            {
                var cans = new Cans();
                // Switches to the matching row from Cans so that SaveCanConfig saves the edit; if
                // no OID matches, the grid's own row is edited instead.
                foreach (TintingDS.CanDataRow cd in cans.AllCans)
                {
                    if (cdRow.CanData_OID == cd.CanData_OID)
                    {
                        cdRow = cd;
                        break;
                    }
                }

                if (cdRow.IsNameNull())
                {
                    cdRow.Name = "";
                }

                var actualName = cdRow.IsNameNull() ? "" : cdRow.Name;

                var fAux = new NameEditForm(ds, actualName, cdRow.CanData_OID, mouseLocation);
                fAux.Location = mouseLocation;
                fAux.ShowDialog();
                // A null NewName or an unchanged name leaves everything as it is, and nothing is
                // saved.
                if (fAux.NewName != null && !fAux.NewName.Equals(cdRow.Name))
                {
                    cdRow.Name = fAux.NewName;
                    cans.SaveCanConfig();

                    //LOCALIZAR EL NODO EN EL GRID PARA ACTUALIZAR EL DATASOURCE Y NO TENER PROBLEMAS, YA QUE AQUI ES UN NUEVO DATASOURCE LO QUE SE RETORNA PERO OBSERVADO
                    if (gv.GetDataRow(rowsh[0]) is TintingDS.CanDataRow gridRow)
                    {
                        gridRow.Name = cdRow.Name;
                    }
                }

                fAux.Dispose();
            }
        }
        catch (Exception ex)
        {
            MessageBoxHelper.Instance.FatalError(ex);
        }
    }
}
