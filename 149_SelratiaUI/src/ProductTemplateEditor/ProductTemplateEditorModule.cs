/*
 * Sets up the product template editor. Its Configure imports the grid, layout, input, modal, tree
 * and styling modules, adds a library module obtained from the injected factory, and then pairs
 * each editor view model type with the view class that renders it. The nested modules each
 * contribute one piece, either a stylesheet or a named AngularJS module with its script files, and
 * the outer Configure imports them alongside the others. The factory is the only state held, and
 * it is used once, inside Configure.
 */
using Selratia.Domain.DbEntities.Collection;
using Selratia.Framework;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.ProductTemplateEditor.ViewModels;
using Selratia.Ui.ProductTemplateEditor.Views;
using Selratia.Ui.Utilities;
using ObriLin.Core;
using ObriLin.Core.Files;

namespace Selratia.Ui.ProductTemplateEditor;

public class ProductTemplateEditorModule : RamphastosModule
{
    /// <summary>
    /// Supplies the library module in Configure, so the concrete module comes from the factory's
    /// setup instead of being constructed here.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    public ProductTemplateEditorModule(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    protected override void Configure()
    {
        Import(new GridModule());
        Import(new BootstrapModule());
        Import(new MosaicModule());
        Import(new MosaicMainLayoutModule());
        Import(new MosaicRadioModule());
        Import(new MosaicCheckboxModule());
        Import(new AnimationModule());
        Import(new FontAwesomeModule());
        // The factory result is cast with as, so anything that is not a RamphastosModule reaches
        // Import as null rather than throwing at this line.
        Import(objectFactory.Create<ILibraryModule>() as RamphastosModule);
        Import(new ModalModule());
        Import(new UtilitiesModule());
        Import(new InitializationModule());
        Import(new ColorPreviewModule());
        Import(new RamTouchSpinModule());
        Import(new RamDateModule());
        Import(new ProductTemplateEditorStyle());
        Import(new UiTreeViewModuleModule());
        Import(new ProductTemplateEditorTreeViewModuleModule());
        Import(new ProductTemplateEditorGridAppExtension());
        Import(new ProductTemplateEditorBaseViewModule());
        // Each call links a view model type to its view type. The grid entry is keyed on the
        // closed generic GenericGridViewModel of ColibriCollectionItem, so a grid view model over
        // any other item type is not covered by this pairing.
        DataTemplateManager.RegisterDataTemplate<StandardScanRangeLabViewModel, StandardScanRangeLabView>();
        DataTemplateManager.RegisterDataTemplate<StandardScanRangeLchViewModel, StandardScanRangeLchView>();
        DataTemplateManager.RegisterDataTemplate<StandardSelectionViewModel, StandardSelectionView>();
        DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<ColibriCollectionItem>, GridView>();
        DataTemplateManager.RegisterDataTemplate<TemplateTreeViewModel, TemplateTreeView>();
        DataTemplateManager.RegisterDataTemplate<StandardsViewModel, StandardsView>();
        DataTemplateManager.RegisterDataTemplate<PropertiesViewModel, PropertiesView>();
        DataTemplateManager.RegisterDataTemplate<ProductTemplateEditorBaseViewModel, ProductTemplateEditorBaseView>();
        DataTemplateManager.RegisterDataTemplate<EditSearchCustomPropertiesForGroupViewModel, EditSearchCustomPropertiesForGroupView>();
    }

    public class ProductTemplateEditorStyle : RamphastosModule
    {
        protected override void Configure()
        {
            LoadCssFile("Colibri.Ui", "ProductTemplateEditor/style/productTemplateEditor.css");
        }
    }

    /// <summary>
    /// Imports the tree stylesheet module, then registers the AngularJS module UiTreeViewModule
    /// with the minified angular-ui-tree library added before the tree controller script.
    /// </summary>
    public class UiTreeViewModuleModule : RamphastosModule
    {
        protected override void Configure()
        {
            Import(new UiTreeStyleModule());
            var treeModule = new AngularJsModule("UiTreeViewModule") { };
            treeModule.AddFile(new JsFile("Colibri.Ui", "js/angularUiTree/angular-ui-tree.min.js"));
            treeModule.AddFile(new JsFile("Colibri.Ui", "ProductTemplateEditor/js/controllers/UiTreeController.js"));
            AngularJsModules.Add(treeModule);
        }
    }

    /// <summary>
    /// Registers ProductTemplateTreeViewModule with the template tree directive and then the
    /// sequential group edit directive.
    /// </summary>
    public class ProductTemplateEditorTreeViewModuleModule : RamphastosModule
    {
        protected override void Configure()
        {
            var treeModule = new AngularJsModule("ProductTemplateTreeViewModule") { };
            treeModule.AddFile(new JsFile("Colibri.Ui", "ProductTemplateEditor/js/directives/ProductTemplateTreeViewModule.js"));
            treeModule.AddFile(new JsFile("Colibri.Ui", "ProductTemplateEditor/js/directives/sequentialGroupEdit.js"));
            AngularJsModules.Add(treeModule);
        }
    }

    /// <summary>
    /// This module and the next both use a local named gridModule, but each registers its own
    /// AngularJS module name with a single controller script.
    /// </summary>
    public class ProductTemplateEditorGridAppExtension : RamphastosModule
    {
        protected override void Configure()
        {
            var gridModule = new AngularJsModule("gridAppExtension")
                             {
                             };

            gridModule.AddFile(new JsFile("Colibri.Ui", "ProductTemplateEditor/js/controllers/TableController.js"));
            AngularJsModules.Add(gridModule);
        }
    }

    public class ProductTemplateEditorBaseViewModule : RamphastosModule
    {
        protected override void Configure()
        {
            var gridModule = new AngularJsModule("BaseViewModule")
                             { };

            gridModule.AddFile(new JsFile("Colibri.Ui", "ProductTemplateEditor/js/controllers/BaseController.js"));
            AngularJsModules.Add(gridModule);
        }
    }
}
