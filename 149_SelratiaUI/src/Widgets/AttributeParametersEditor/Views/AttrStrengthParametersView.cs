/*
 * Empty view paired with the ParametersStrengthRelated editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrStrengthParametersView : RamphastosView
{
}
