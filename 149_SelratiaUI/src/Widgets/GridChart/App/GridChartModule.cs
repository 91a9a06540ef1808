/*
 * Sets up the grid chart widget by importing five other modules, loading the widget's stylesheet,
 * and registering which view renders each grid view model type. The imports come before the
 * template registrations in Configure.
 */
using Selratia.Domain.Attributes;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Ui.Widgets.AttributeSelection.App;
using Selratia.Ui.Widgets.GridChart.ViewModels;
using Selratia.Ui.Widgets.GridChart.Views;
using Selratia.Ui.Widgets.NameableWithOidSelection.App;
using ObriLin.Core;

namespace Selratia.Ui.Widgets.GridChart.App;
public class GridChartModule : RamphastosModule
{
   /// <summary>
   /// Runs every setup step unconditionally and in order, so all registrations apply whenever the
   /// module is configured.
   /// </summary>
   protected override void Configure()
   {
      Import(new GridModule());
      Import(new BootstrapModule());
      Import(new MosaicModule());
      Import(new NameableWithOidSelectionModule());
      Import(new AttributeSelectionModule());

      LoadCssFile("Colibri.Ui", "Widgets/GridChart/style/gridChart.css");

      // Grids built on AttributeContext are shown with the plain generic grid view.
      DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<AttributeContext>, GridView>();

      // This and the next eight view models all map to one shared view type; a new grid widget
      // view model needs its own line here to get a view.
      DataTemplateManager.RegisterDataTemplate<AllSamplesGridWidgetViewModel, AbstractColorQualityBaseGridWidgetView>();
      DataTemplateManager.RegisterDataTemplate<AllSamplesSequentialGridWidgetViewModel, AbstractColorQualityBaseGridWidgetView>();
      DataTemplateManager.RegisterDataTemplate<AllPatchesGridWidgetViewModel, AbstractColorQualityBaseGridWidgetView>();
      DataTemplateManager.RegisterDataTemplate<ProcessColorsGridWidgetViewModel, AbstractColorQualityBaseGridWidgetView>();
      DataTemplateManager.RegisterDataTemplate<GrayBalanceGridWidgetViewModel, AbstractColorQualityBaseGridWidgetView>();
      DataTemplateManager.RegisterDataTemplate<SecondariesGridWidgetViewModel, AbstractColorQualityBaseGridWidgetView>();
      DataTemplateManager.RegisterDataTemplate<TertiariesGridWidgetViewModel, AbstractColorQualityBaseGridWidgetView>();
      DataTemplateManager.RegisterDataTemplate<SpotColorsGridWidgetViewModel, AbstractColorQualityBaseGridWidgetView>();
      DataTemplateManager.RegisterDataTemplate<SubstratesGridWidgetViewModel, AbstractColorQualityBaseGridWidgetView>();
   }
}
