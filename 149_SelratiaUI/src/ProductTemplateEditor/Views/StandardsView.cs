/*
 * Empty view class paired with StandardsViewModel in the editor module.
 */
using ObriLin.Core;

namespace Selratia.Ui.ProductTemplateEditor.Views;

public class StandardsView : RamphastosView
{
    public StandardsView()
    {
    }
}
