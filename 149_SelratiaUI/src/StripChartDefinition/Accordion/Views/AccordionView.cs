using ObriLin.Core;

namespace Selratia.Ui.StripChartDefinition.Accordion.Views {
    /// <summary>
    /// Empty view class deriving from RamphastosView, with no members of its own.
    /// </summary>
    public class AccordionView : RamphastosView {
    }
}
