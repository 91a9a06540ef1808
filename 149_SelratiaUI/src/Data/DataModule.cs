/*
 * Configures the data UI area. It imports the base chart, grid and two library content chart
 * modules, then loads a stylesheet. It then registers four view-model-to-view pairs with
 * DataTemplateManager, so each listed view model type is linked to the view class that displays
 * it. The data view and the no-data view in this namespace are hooked up only here. They have no
 * members of their own.
 */
using Selratia.Ui.Data.ViewModels;
using Selratia.Framework.Logging;
using Selratia.Ui.Data.Views;
using Selratia.Ui.Grid;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.Common.App;
using Selratia.Ui.Widgets.LibraryContentSquaresChart.App;
using Selratia.Ui.Widgets.LibraryContentSquaresChart.ViewModels;
using Selratia.Ui.Widgets.LibraryContentSquaresChart.Views;
using Selratia.Ui.Widgets.LibraryContentTilesChart.App;
using Selratia.Ui.Widgets.LibraryContentTilesChart.ViewModels;
using Selratia.Ui.Widgets.LibraryContentTilesChart.Views;
using ObriLin.Core;

namespace Selratia.Ui.Data
{
    /// <summary>
    /// Klasse zur Registrierung von Ui-Modulen.
    /// </summary>
    public class DataModule : RamphastosModule, IDataModule
    {
        /// <summary>
        /// Initialisiert das DataModule innerhalb der Anwendung.
        /// </summary>
        protected override void Configure()
        {
            // The four imported modules bring in their own configuration alongside the
            // registrations made below.
            Import(new BaseChartModule());
            Import(new GridModule());
            Import(new LibraryContentSquaresChartModule());
            Import(new LibraryContentTilesChartModule());
            // Loads the data style from the Selratia.Ui assembly path given.
            LoadCssFile("Selratia.Ui", "Data/style/dataStyle.css");
            DataTemplateManager.RegisterDataTemplate<DataViewModel, DataView>();
            DataTemplateManager.RegisterDataTemplate<LibraryContentSquaresViewModel, LibraryContentSquaresView>();
            // The tiles view model is generic, so the registration names it with IPreviewElement
            // as its element type.
            DataTemplateManager.RegisterDataTemplate<LibraryContentTilesViewModel<Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewElement>, LibraryContentTilesView>();
            DataTemplateManager.RegisterDataTemplate<NoDataFoundViewModel, NoDataFoundView>();
        }
    }
}
