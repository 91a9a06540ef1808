/*
 * Exporting a colorant set returns the same string as copying it: a new CommandColorantSetCopy
 * runs on the selected grid row, and an empty string is returned if that call throws.
 */
using System;
using System.ComponentModel;
using Selratia.Ui.Message.Windows;
using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands;

public class CommandColorantSetExport : CommandBase
{
    public CommandColorantSetExport(string name)
        : base(name)
    {
    }

    public string ExecuteString(GridView gridView, SelratiaNode actualNode, BackgroundWorker worker)
    {
        try
        {
            var ccs = new CommandColorantSetCopy("CopyColorantSet");
            return ccs.ExecuteString(gridView, actualNode, worker);
        }
        catch (Exception ex)
        {
            MessageBoxHelper.Instance.FatalError(ex);
        }

        return "";
    }
}
