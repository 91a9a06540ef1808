/*
 * Sets up the ingredient combi list UI in three steps: it imports eight shared modules plus a
 * private submodule that loads this feature's stylesheet, adds an AngularJS module carrying the
 * base controller script, and maps each view model type to the view that renders it. Both generic
 * grid view models share one GridView.
 */
using Selratia.Ui.EditIngredientCombiList.ViewModels;
using Selratia.Ui.EditIngredientCombiList.Views;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.EditIngredientCombiList
{
    public class IngredientCombiListModule : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new GridModule());
            Import(new GridAppExtensionModule());
            Import(new ModalModule());
            Import(new ColorPreviewModule());
            Import(new FontAwesomeModule());
            Import(new BootstrapModule());
            Import(new MosaicModule());
            Import(new MosaicWidgetModule());
            Import(new EditIngredientCombiListSubModule());

            AngularJsModules.Add(CreateBaseViewModule());

            // The grids over IngredientCombiList and over IngredientCombiListPreview both render
            // through the same GridView; only the element type differs.
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<IngredientCombiList>, GridView>();
            DataTemplateManager.RegisterDataTemplate<IngredientCombiListDetailViewModel, IngredientCombiListDetailView>();
            DataTemplateManager.RegisterDataTemplate<IngredientCombiListEditorViewModel, IngredientCombiListEditorView>();
            DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<IngredientCombiListPreview>, GridView>();
        }

        /// <summary>
        /// Builds the AngularJS module named BaseViewModule, whose only file is the
        /// BaseController.js script.
        /// </summary>
        private static AngularJsModule CreateBaseViewModule()
        {
            var baseViewModule = new AngularJsModule("BaseViewModule");
            baseViewModule.AddFile(new JsFile("Selratia.Ui", "EditIngredientCombiList/js/controllers/BaseController.js"));

            return baseViewModule;
        }

        /// <summary>
        /// Nested module whose only job is to load the feature stylesheet; Configure imports it
        /// alongside the shared modules.
        /// </summary>
        private class EditIngredientCombiListSubModule : RamphastosModule
        {
            protected override void Configure()
            {
                LoadCssFile(EditIngredientCombiListStyle());
            }
        }

        private static CssFile EditIngredientCombiListStyle()
        {
            return new CssFile("Selratia.Ui", "EditIngredientCombiList/style/editIngredientCombiListStyle.css");
        }
    }
}
