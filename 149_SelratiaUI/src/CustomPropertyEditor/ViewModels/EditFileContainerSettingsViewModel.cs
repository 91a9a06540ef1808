/*
 * Holds the file container settings edited in a modal dialog and offers the two container types
 * the dialog can choose between.
 */
using Selratia.Domain.CustomProperty;
using Selratia.Ui.Modal;
using ObriLin.Core;

namespace Selratia.Ui.CustomPropertyEditor.ViewModels;

public class EditFileContainerSettingsViewModel : RamphastosViewModel, IModalDialogViewModel
{
    private FileContainerSettings fileContainerSettings;
    public FileContainerSettings FileContainerSettings
    {
        get => fileContainerSettings;
        set => SetValue(ref fileContainerSettings, value);
    }

    /// <summary>
    /// Builds a new two-item list on each read.
    /// </summary>
    public List<FileContainerType> FileContainerTypes => [FileContainerType.AzureBlobStorage, FileContainerType.FileStorage];

    public bool ModalModeActive => true;
}
