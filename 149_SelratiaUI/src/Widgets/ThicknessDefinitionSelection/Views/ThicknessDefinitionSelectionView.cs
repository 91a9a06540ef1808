using Selratia.Ui.Widgets.Utils;
using ObriLin.Core;
using ObriLin.Core.Files;
using ObriLin.Core.Resources;

namespace Selratia.Ui.Widgets.ThicknessDefinitionSelection.Views
{
    /// <summary>
    /// Has no members; all behaviour comes from RamphastosView.
    /// </summary>
    public class ThicknessDefinitionSelectionView : RamphastosView
    {
    }
}
