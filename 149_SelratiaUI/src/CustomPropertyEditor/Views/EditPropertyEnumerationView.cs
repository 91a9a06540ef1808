using ObriLin.Core;

namespace Selratia.Ui.CustomPropertyEditor.Views;

/// <summary>
/// View bound to the dialog that edits one property enumeration.
/// </summary>
public class EditPropertyEnumerationView : RamphastosView
{
    public EditPropertyEnumerationView()
    {
    }
}
