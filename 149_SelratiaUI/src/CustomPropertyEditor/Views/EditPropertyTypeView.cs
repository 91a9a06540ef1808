using ObriLin.Core;

namespace Selratia.Ui.CustomPropertyEditor.Views;

/// <summary>
/// View bound to the dialog that edits one property type.
/// </summary>
public class EditPropertyTypeView : RamphastosView
{
    public EditPropertyTypeView()
    {
    }
}
