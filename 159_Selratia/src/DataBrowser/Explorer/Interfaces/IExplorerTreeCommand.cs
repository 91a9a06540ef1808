using System.Windows.Forms;

namespace Selratia.DataBrowser.Explorer.Interfaces
{
    /// <summary>
    /// A command of the explorer tree's popup menu. Name is both the literal key of the menu text
    /// and the key the menu resolves a clicked item back to its command with.
    /// </summary>
    public interface IExplorerTreeCommand
    {
        string Name { get; }

        /// <summary>
        /// Runs the command on the node in the given tree.
        /// </summary>
        void Execute(TreeView treeView, IExplorerNode node);

        /// <summary>
        /// Whether the command can run on the node; the menu item is shown disabled otherwise.
        /// </summary>
        bool IsEnabled(IExplorerNode node);
    }
}
