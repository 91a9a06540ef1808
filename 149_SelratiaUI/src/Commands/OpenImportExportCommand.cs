/*
 * Opens the import/export area by creating its view model directly instead of navigating through a
 * main controller. The command stays disabled unless the initialize helper allows at least one
 * entry. The new view model is placed as current first, then initialized and given its
 * secondary-menu icon, module and localized title.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ImportExport.Parent.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;

namespace Selratia.Ui.Commands;

public class OpenImportExportCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly IImportExportInitializeHelper importExportInitializeHelper;
    private readonly IObjectFactory objectFactory;

    public OpenImportExportCommand(IColibriLoggerSingleton logger, IImportExportInitializeHelper importExportInitializeHelper, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.importExportInitializeHelper = importExportInitializeHelper;
        this.objectFactory = objectFactory;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenImportExportColibriCommand;

    /// <summary>
    /// Evaluated on every read, so enablement follows the helper's current state.
    /// </summary>
    public override bool IsEnabled => this.importExportInitializeHelper.AtLeastOneEntryAllowed;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // A new view model is built by the factory on each execution.
        ImportExportViewModel viewModel = this.objectFactory.Create<ImportExportViewModel>();
        // ConfigureAwait(false) lets the rest of this method continue on a thread-pool thread
        // rather than the captured context.
        await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);
        // Init is called only after the view model has become current.
        viewModel.Init();
        // The icon string, the general secondary-menu module and the localized title are passed
        // together as the menu header.
        viewModel.SetSecondaryMenu(
            "fas fa-exchange-alt",
            SecondaryMenuModuleEnum.SecondaryMenuGeneral,
            LiteralsResx.ImportExport);
        return CommandResult.CreateSuccessCommandResult();
    }
}
