/*
 * Configures the shade widget by loading its stylesheet. Unlike the other modules shown, it
 * registers no view-model-to-view data template here.
 */
using ObriLin.Core;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Ui.Widgets.Shade.ViewModels;
using Selratia.Ui.Widgets.Shade.Views;

namespace Selratia.Ui.Widgets.Shade.App
{
    public class ShadeModule : RamphastosModule
    {
        protected override void Configure()
        {
            //CSS-Datei laden
            LoadCssFile("Colibri.Ui", "Widgets/Shade/style/shadeStyle.css");
        }
    }
}
