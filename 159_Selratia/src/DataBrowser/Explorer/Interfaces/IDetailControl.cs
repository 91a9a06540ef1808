using System.Collections;
using System.Windows.Forms;

namespace Selratia.DataBrowser.Explorer.Interfaces
{
    /// <summary>
    /// The detail view shown beside the explorer tree for the selected node: it lists the node's
    /// items and reports the selected one.
    /// </summary>
    public interface IDetailControl
    {
        /// <summary>
        /// The control placed in the details panel.
        /// </summary>
        Control Control { get; }

        /// <summary>
        /// Shows the content of the given node.
        /// </summary>
        IExplorerNode Node { set; }

        object SelectedItem { get; }

        void SetSelectedItem(object select);

        int SelectedItemIndex { get; }

        void SetSelectedItemIndex(int index);

        /// <summary>
        /// Raised when the user double-clicks an item.
        /// </summary>
        event DoubleClickEventHandler OnDoubleClick;

        /// <summary>
        /// Called after the access rights of the shown folder were changed.
        /// </summary>
        void UpdateFolderAccess();

        IList ItemList { get; }

        IList SelectedItemList { get; }

        /// <summary>
        /// Reloads the shown items.
        /// </summary>
        void UpdateData();
    }
}
