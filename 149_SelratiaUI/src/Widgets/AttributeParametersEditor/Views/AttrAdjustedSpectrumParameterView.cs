/*
 * Empty view paired with the ParameterSpectrumAdjustement editor view model.
 */
using ObriLin.Core;

namespace Selratia.Ui.Widgets.AttributeParametersEditor.Views;

public class AttrAdjustedSpectrumParameterView : RamphastosView
{
}
