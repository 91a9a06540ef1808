/*
 * Empty view paired with the ParametersSmartmatchUndertoneDelta editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrSmartmatchUndertoneResultParameterView : RamphastosView
{
}
