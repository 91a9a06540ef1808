/*
 * Opens a folder, or the location of a file, in an Explorer window.
 */
namespace Selratia.Emeas.Ui.Forms.Interfaces;

public interface IEmeasWindowsExplorerService
{
    void OpenFolderInAnExplorerWindow(string folderPath);
    void OpenFileInAnExplorerWindow(string filePath);
}
