/*
 * Starts the menu's CanNewCommand with null arguments, ignores the grid, node and worker, and
 * always reports the command as handled.
 */
using System.ComponentModel;

using Selratia.Client.MenuCommands;

using DevExpress.XtraGrid.Views.Grid;

namespace Selratia.DataBrowser.DataBrowserCommands
{
    public class CommandCanNew : CommandBase
    {
        public CommandCanNew(string name)
            : base(name) { }

        public override bool Execute(GridView gv, SelratiaNode actualNode, BackgroundWorker worker)
        {
            var canNewCommand = new CanNewCommand(null, null);
            canNewCommand.Execute(null);
            return true;
        }
    }
}
