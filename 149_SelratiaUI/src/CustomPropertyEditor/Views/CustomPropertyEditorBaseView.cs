using ObriLin.Core;

namespace Selratia.Ui.CustomPropertyEditor.Views;

/// <summary>
/// Main view of the custom property editor.
/// </summary>
public class CustomPropertyEditorBaseView : RamphastosView
{
    public CustomPropertyEditorBaseView()
    {
    }
}
