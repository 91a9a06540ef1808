/*
 * Registers the library content squares chart for the web client. It imports the shared base chart
 * module first, then creates an AngularJS module, adds the chart directive script to it and
 * registers that module.
 */
using Selratia.Ui.Widgets.Common.App;
using ObriLin.Core;
using ObriLin.Core.Files;

// ReSharper disable once CheckNamespace
namespace Selratia.Ui.Widgets.LibraryContentSquaresChart.App
{
    public class LibraryContentSquaresChartModule 
        : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new BaseChartModule());
            var module = new AngularJsModule("libraryContentSquaresChartApp");
            module.AddFile(
                new JsFile(
                    "Colibri.Ui",
                    "Widgets/LibraryContentSquaresChart/js/libraryContentSquaresChartDirective.js"
                )
            );
            AngularJsModules.Add(module);
        }       
    }
}
