/*
 * Sets up the import-export window with a localized title and a root ImportExportViewModel created
 * through the object factory.
 */
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using ObriLin.Core;

namespace Selratia.Ui.ImportExport.Parent.App;

public class ImportExportWindowModel : RamphastosWindowModel
{
    private readonly IObjectFactory objectFactory;

    public ImportExportWindowModel(IObjectFactory objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    protected override void Initialize()
    {
        WindowTitle = LiteralsResx.ImportExport;
        var viewModel = objectFactory.Create<ImportExportViewModel>();
        RootViewModel = viewModel;
        // Init runs only after the view model has become the window's root.
        viewModel.Init();
    }
}
