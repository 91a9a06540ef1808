using ObriLin.Core;

namespace Selratia.Ui.CustomPropertyEditor.Views;

/// <summary>
/// View bound to the dialog that edits one file container setting.
/// </summary>
public class EditFileContainerSettingsView : RamphastosView
{
    public EditFileContainerSettingsView()
    {
    }
}
