// used by FolderSelectionForm, FolderSelectionFormFactory, C1WindowsBindings
using System.Windows.Forms;

namespace Selratia.Biz.Interfaces
{
    /// <summary>
    /// The dialog that picks a data browser folder; its DialogResult tells whether one was picked.
    /// </summary>
    public interface IFolderSelectionForm
    {
        DialogResult ShowDialog();

        DialogResult DialogResult { get; }
    }

    /// <summary>
    /// Hands out a new folder selection dialog for each call.
    /// </summary>
    public interface IFolderSelectionFormFactory
    {
        IFolderSelectionForm Create();
    }
}
