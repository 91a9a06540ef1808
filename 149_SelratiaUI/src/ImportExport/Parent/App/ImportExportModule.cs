/*
 * Wires up the dependencies of the import-export window. The outer module imports the main module,
 * a sub-module and the spectrum-conditions editor module. The sub-module imports the QC job
 * conversion module, loads a stylesheet, and maps each importer, log, title and grid view model
 * type to the view that displays it. Only the main module is built through the injected object
 * factory; the other modules are created directly with new.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ConversionTools.QcJobConversion.App;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.Views;
using Selratia.Ui.ImportExport.CxF3;
using Selratia.Ui.ImportExport.Ifrx;
using Selratia.Ui.ImportExport.Ifsx;
using Selratia.Ui.ImportExport.Jb5;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.ImportExport.Parent.Views;
using Selratia.Ui.ImportExport.Qtx;
using Selratia.Ui.ImportExport.Smnx;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using Selratia.Ui.Utilities;
using Selratia.Ui.Widgets.SpectrumConditionsEditor.App;
using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Parent.App;

public class ImportExportModule : RamphastosModule
{
    private readonly IObjectFactory objectFactory;

    public ImportExportModule(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    protected override void Configure()
    {
        // Built through the factory, unlike the two modules below, which are constructed directly.
        Import(objectFactory.Create<MainModule>());
        Import(new ImportExportModuleSub());
        Import(new EditSpectrumConditionsViewModule());
    }
}

public class ImportExportModuleSub : RamphastosModule, IImportExportModule
{
    protected override void Configure()
    {
        Import(new QcJobConversionModule());
        LoadCssFile("Colibri.Ui", "ImportExport/Parent/style/importExportStyle.css");
        // The concrete LogViewModel and its base type both map to LogView, so either kind of log
        // view model gets that view.
        this.DataTemplateManager.RegisterDataTemplate<LogViewModel, LogView>();
        this.DataTemplateManager.RegisterDataTemplate<LogViewModelBase, LogView>();
        this.DataTemplateManager.RegisterDataTemplate<IfsxColorantSetImporterViewModel, IfsxColorantSetImporterView>();
        this.DataTemplateManager.RegisterDataTemplate<IfrxRecipeImporterViewModel, IfrxRecipeImporterView>();
        this.DataTemplateManager.RegisterDataTemplate<Jb5ImporterViewModel, Jb5ImporterView>();
        this.DataTemplateManager.RegisterDataTemplate<SmnxImporterViewModel, SmnxImporterView>();
        this.DataTemplateManager.RegisterDataTemplate<QtxImporterViewModel, QtxImporterView>();
        this.DataTemplateManager.RegisterDataTemplate<TitleViewModel, TitleView>();
        this.DataTemplateManager.RegisterDataTemplate<ImportExportViewModel, ImportExportView>();
        this.DataTemplateManager.RegisterDataTemplate<CxF3ImporterViewModel, CxF3ImporterView>();
        // Only the SimpleNameableWithOid closed generic is mapped, so other GenericGridViewModel
        // type arguments get no template here.
        this.DataTemplateManager.RegisterDataTemplate<GenericGridViewModel<SimpleNameableWithOid>, GridView>();
    }
}
