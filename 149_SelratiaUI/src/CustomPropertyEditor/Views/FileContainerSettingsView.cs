using ObriLin.Core;

namespace Selratia.Ui.CustomPropertyEditor.Views;

/// <summary>
/// View of the file container settings list.
/// </summary>
public class FileContainerSettingsView : RamphastosView
{
    public FileContainerSettingsView()
    {
    }
}
