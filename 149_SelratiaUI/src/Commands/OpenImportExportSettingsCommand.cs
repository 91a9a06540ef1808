/*
 * Opens the import/export settings screen through the main controller once the loading-animation
 * delay has been awaited. Whether it is enabled depends on the current user holding any of the
 * permissions the base class supplies.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class OpenImportExportSettingsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenImportExportSettingsCommand
{
    private readonly IMainControllerPoco mainController;
    private readonly IObjectFactory objectFactory;

    public OpenImportExportSettingsCommand(IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
        this.objectFactory = objectFactory;
    }

    /// <summary>
    /// Ties this class to its ColibriCommandType entry.
    /// </summary>
    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenImportExportSettingsColibriCommand;

    /// <summary>
    /// A fresh IUserState is requested from the factory on each read, and the check passes when the
    /// principal holds at least one of Permissions.
    /// </summary>
    public override bool IsEnabled => this.objectFactory.Create<IUserState>().Principal.HasOneOfColibriPermissions(this.Permissions);

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // ConfigureAwait(true) returns to the captured context before navigation.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
        // The main controller receives true as its only argument here.
        this.mainController.ToExportImportSettings(true);
        return new CommandResult(true, string.Empty);
    }
}
