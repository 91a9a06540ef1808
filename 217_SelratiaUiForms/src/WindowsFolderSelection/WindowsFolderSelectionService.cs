/*
 * Shows a folder browser with a new-folder button and returns the chosen path, or an empty string
 * when the user does not confirm with OK.
 */
using System.Windows.Forms;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Forms.WindowsFolderSelection;

public class WindowsFolderSelectionService : IWindowsFolderSelectionService
{
    public string ShowDialogAndGetSelectedFolderPath()
    {
        var dialog = new FolderBrowserDialog();
        dialog.ShowNewFolderButton = true;
        DialogResult result = dialog.ShowDialog();

        if (result == DialogResult.OK) return dialog.SelectedPath;

        return "";
    }
}
