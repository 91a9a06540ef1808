namespace Selratia.Ui.Interfaces
{
    /// <summary>
    /// Service interface for folder selection operations in Windows environments
    /// </summary>
    public interface IWindowsFolderSelectionService
    {
        /// <summary>
        /// Shows a folder selection dialog and returns the selected folder path
        /// </summary>
        /// <returns>
        /// The selected folder path
        /// </returns>
        string ShowDialogAndGetSelectedFolderPath();
    }
}
