/*
 * An import/export command that creates the Smnx importer view model and initializes it. It
 * installs the view model as the active tool of the passed ImportExportViewModel and also returns
 * it.
 */
using System;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.ImportExport.Smnx;
using Selratia.Ui.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands;

public class SmnxImporterViewModelCommand : BaseCommandSync<ImportExportViewModel, SmnxImporterViewModel>, IImportExportCommand<ImportExportViewModel, SmnxImporterViewModel>
{
    private readonly IObjectFactory objectFactory;

    public SmnxImporterViewModelCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.objectFactory = objectFactory;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.SmnxImporterViewModelColibriCommand;

    /// <summary>
    /// The display name is read from the localized literals on every access, by building the
    /// delegate and invoking it.
    /// </summary>
    public override string DisplayName => DisplayNameDelegate().Invoke();

    public Func<string> DisplayNameDelegate() => () => LiteralsResx.SmnxImporter;

    protected override SmnxImporterViewModel OnExecute(ImportExportViewModel parameters)
    {
        SmnxImporterViewModel vm = objectFactory.Create<SmnxImporterViewModel>();

        // Init runs before the view model is assigned, so the import/export view model only ever
        // receives an initialized tool.
        vm.Init();
        parameters.ImportExportTool = vm;

        return vm;
    }
}
