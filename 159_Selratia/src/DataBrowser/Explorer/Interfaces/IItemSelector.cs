using System.Windows.Forms;

namespace Selratia.DataBrowser.Explorer.Interfaces
{
    /// <summary>
    /// A browsing window that picks an item: shown as a dialog, the picked item is read from
    /// SelectedItem after OK; MyShow shows it modeless instead.
    /// </summary>
    public interface IItemSelector
    {
        object SelectedItem { get; }

        DialogResult ShowDialog();

        void MyShow();
    }
}
