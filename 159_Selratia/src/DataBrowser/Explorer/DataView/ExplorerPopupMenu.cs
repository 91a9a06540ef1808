/*
 * Builds popup menu items for an explorer tree node from a list of command objects, and maps a
 * command name back to a command held in the static ALL_COMMANDS registry. GetMenuItems turns each
 * command into a bar button and wires it to the caller's shared press handler. That handler can
 * then find the pressed command by passing the button's Name to GetExplorerTreeCommand.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Base;
using Selratia.DataBrowser.Explorer.Commands;
using Selratia.DataBrowser.Explorer.Interfaces;
using Selratia.DataBrowser.Explorer;
using Selratia.Localization.Abstractions;

namespace Selratia.DataBrowser.Explorer.DataView
{
    class ExplorerPopupMenu
    {
        // ALL_COMMANDS is not readonly so new commands can be added as and when needed
        public static IExplorerTreeCommand[] ALL_COMMANDS =
        {
            new NewFolderCommand(),
            new RenameFolderCommand(),
            new RefreshFolderCommand(),
            new AccessFolderCommand(),
            new DeleteFolderCommand(),
      			new PasteQCTemplateCommand(),
      			new PasteQCJobCommand(),
            new SaveAsStandardCommand()
        };

        public static List<BarItem> GetMenuItems(IExplorerNode explorerNode, List<IExplorerTreeCommand> menuIds, BarManager barManager, ItemClickEventHandler button_ItemPress)
        {

            List<BarItem> barItems = new List<BarItem>();

            // A null command list gives an empty menu rather than an exception.
            if (menuIds == null)
            {
                return barItems;
            }

            foreach (IExplorerTreeCommand command in menuIds)
            {
                BarButtonItem button = new BarButtonItem(barManager, Literals.Instance.GetLiteral(command.Name));
                // The enabled state is decided once per command, for the node passed in, when the
                // menu is built.
                button.Enabled = command.IsEnabled(explorerNode);
                // The button's Name holds the command name, which is the key
                // GetExplorerTreeCommand matches on.
                button.Name = command.Name;
                button.ItemPress += button_ItemPress;                
                barItems.Add(button);
            }

            return barItems;
        }

        public static IExplorerTreeCommand? GetExplorerTreeCommand(string commandName)
        {
            foreach (IExplorerTreeCommand command in ALL_COMMANDS)
            {
                // Names are compared with ordinal string equality and the first match in array
                // order wins. A name that isn't registered in ALL_COMMANDS gives null.
                if (command.Name == commandName)
                {
                    return command;
                }
            }

            return null;
        }
    }
}
