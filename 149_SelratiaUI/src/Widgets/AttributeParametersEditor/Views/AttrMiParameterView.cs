/*
 * Empty view paired with the ParameterMelaninIndex editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrMiParameterView : RamphastosView
{
}
