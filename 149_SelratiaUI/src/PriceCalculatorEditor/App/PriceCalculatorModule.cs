/*
 * Configures the price calculator editor by loading its stylesheet first and then registering
 * view-to-view-model pairs with the data template manager. Ten editor view models each get a view,
 * with both user-group editor view models sharing UserGroupEditorView. Eight GenericGridViewModel
 * instantiations over the editor's row types all map to the same GridView, so each row type shown
 * in a grid has its own registration line here.
 */
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Ui.PriceCalculatorEditor.Models;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;
using Selratia.Ui.PriceCalculatorEditor.Views;
using ObriLin.Core;

namespace Selratia.Ui.PriceCalculatorEditor.App
{
    public class PriceCalculatorModule : RamphastosModule
    {
        protected override void Configure() 
        {
            LoadFiles();
            RegisterDataTemplates();
        }

        private void LoadFiles()
        {
            LoadCssFile("Colibri.Ui", "PriceCalculatorEditor/style/priceCalculator.css");
        }

        private void RegisterDataTemplates()
        {
            // Registrations are keyed by view model type, which lets two different view models, on
            // the next two lines, point at one view.
            DataTemplateManager.RegisterDataTemplate<PriceCalculatorMainViewModel, PriceCalculatorMainView>();
            DataTemplateManager.RegisterDataTemplate<EditPriceListUserGroupViewModel, UserGroupEditorView>();
            DataTemplateManager.RegisterDataTemplate<EditDealerUserGroupViewModel, UserGroupEditorView>();
            DataTemplateManager.RegisterDataTemplate<PricesEditorViewModel, PricesEditorView>();
            DataTemplateManager.RegisterDataTemplate<CanPricesEditorViewModel, CanPriceEditorView>();
            DataTemplateManager.RegisterDataTemplate<PriceGroupEditorViewModel, PriceGroupEditorView>();
            DataTemplateManager.RegisterDataTemplate<PriceGroupRangesEditorViewModel, PriceGroupRangeEditorView>();
            DataTemplateManager.RegisterDataTemplate<MarginEditorViewModel, MarginEditorView>();
            DataTemplateManager.RegisterDataTemplate<CollectionShadeLookupEditorViewModel, CollectionShadeLookupEditorView>();
            DataTemplateManager.RegisterDataTemplate<PriceListViewModel, PriceListView>();

            // Each closed generic grid type is listed separately. The first two and last three
            // wrap this project's editor row models, and the middle three wrap domain entities
            // directly.
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<IngredientPriceExt>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<CanPriceExt>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Domain.DbEntities.PriceCalculationAggregate.PriceGroup>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Domain.DbEntities.PriceCalculationAggregate.PriceList>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<Domain.DbEntities.PriceCalculationAggregate.DealerMargin>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<CollectionShadeLookupExt>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<PriceGroupRangeExt>, GridView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<PriceCalculatorGroupModel>, GridView>();
        }
    }
}
