/*
 * Copies the first selected colorant set by passing its row and a fixed clipboard key to a
 * ColorantSetCopy service, with any service error shown in a fatal-error box.
 */
using System.ComponentModel;
using Selratia.Biz.Datasets;
using static Selratia.Domain.Abstractions.Factory.ServiceLocator;
using Selratia.Library.Backend.Abstractions.Interfaces;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class CommandColorantSetCopy : CommandBase
{
    public CommandColorantSetCopy(string name)
        : base(name)
    {
        // CommandColorantSetPaste sets the same key, which ties the copied data to that paste
        // command.
        stringKeyForDataCheckClipBoard = "{6103B530-6D34-45B8-BAAC-587F53CE30CB}";
    }

    public string ExecuteString(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
    {
        var selectedRows = gridView.GetSelectedRows();
        var cssr = (ColorantSetListDS.ColorantSetRow) gridView.GetDataRow(selectedRows[0]);
        // Returns the service's string unchanged; only the first selected row is copied.
        var result = ObjectFactory.Create<ColorantSetCopy>().ExecuteString(stringKeyForDataCheckClipBoard, cssr, exception =>
        {
            MessageBoxHelper.Instance.FatalError(exception);
        });
        return result;
    }
}
