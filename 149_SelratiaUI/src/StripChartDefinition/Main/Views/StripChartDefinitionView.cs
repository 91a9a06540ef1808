using ObriLin.Core;

namespace Selratia.Ui.StripChartDefinition.Main.Views
{
    /// <summary>
    /// StripChartDefinitionView class
    /// </summary>
    public class StripChartDefinitionView : RamphastosView
    {
    }
}
