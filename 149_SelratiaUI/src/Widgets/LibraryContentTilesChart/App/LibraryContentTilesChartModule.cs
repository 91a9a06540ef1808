/*
 * Registers the tiles chart's client side. It imports the shared base chart module, then builds an
 * AngularJS module named libraryContentTilesChartApp that holds one directive script and adds it
 * to the module list.
 */
using Selratia.Ui.Widgets.Common.App;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.Widgets.LibraryContentTilesChart.App
{
    public class LibraryContentTilesChartModule : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new BaseChartModule());
            var angularJsModule = new AngularJsModule("libraryContentTilesChartApp");
            angularJsModule.AddFile(new JsFile("Colibri.Ui", "Widgets/LibraryContentTilesChart/js/libraryContentTilesChartDirective.js"));
            AngularJsModules.Add(angularJsModule);
        }
    }
}
