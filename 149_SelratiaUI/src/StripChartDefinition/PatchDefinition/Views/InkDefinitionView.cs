/*
 * Declares a view type that adds nothing to RamphastosView's members.
 */
using ObriLin.Core;

namespace Selratia.Ui.StripChartDefinition.PatchDefinition.Views
{
    public class InkDefinitionView : RamphastosView
    {
    }
}
