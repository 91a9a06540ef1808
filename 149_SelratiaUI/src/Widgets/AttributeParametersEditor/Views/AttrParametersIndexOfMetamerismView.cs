/*
 * Empty view paired with the ParametersIndexOfMetamerism editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrParametersIndexOfMetamerismView : RamphastosView
{
}
