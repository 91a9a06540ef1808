/*
 * Empty view paired with the ParameterSctv editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrSctvParameterView : RamphastosView
{
}
