/*
 * Declares an empty view type deriving from RamphastosView, with no members.
 */
using ObriLin.Core;

namespace Selratia.Ui.StripChartDefinition.ToneValueSelection.Views
{
    public class ToneValueSelectionDialogView : RamphastosView
    {
    }
}
