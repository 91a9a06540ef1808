using ObriLin.Core;

namespace Selratia.Ui.CustomPropertyEditor.Views;

/// <summary>
/// View bound to the dialog that edits the translations of a property.
/// </summary>
public class EditPropertyTranslationView : RamphastosView
{
    public EditPropertyTranslationView()
    {
    }
}
