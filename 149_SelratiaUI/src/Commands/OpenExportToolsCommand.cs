/*
 * Opens the export tools view through the main controller, but only for users whose principal
 * holds the command's permissions. IsEnabled is recomputed from the current user state on every
 * read, so a change in that state shows up at the next read. Execution awaits the view model's
 * loading-animation delay, calls the controller, and returns a success result.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Framework.Attributes;

namespace Selratia.Ui.Commands;

/// <summary>
///     Open ExportTools.
/// </summary>
[MaterializingOnConfigurationPipeline(treatAsColibriThread: false)]
public class OpenExportToolsCommand
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenExportToolsCommand
{
    /// <summary>
    /// Controller that performs the switch to export tools.
    /// </summary>
    private readonly IMainControllerPoco mainController;

    /// <summary>
    /// Used only by IsEnabled, to read the current user state on demand.
    /// </summary>
    private readonly IObjectFactory objectFactory;

    /// <summary>
    ///     Initializes a new instance of the <see cref="OpenExportToolsCommand" /> class.
    /// </summary>
    public OpenExportToolsCommand(
        IColibriLoggerSingleton logger, IMainControllerPoco mainController, IObjectFactory objectFactory)
        : base(logger, objectFactory)
    {
        this.mainController = mainController;
        this.objectFactory = objectFactory;
    }

    /// <inheritdoc />
    public override ColibriCommandType ColibriCommandType
        => ColibriCommandType.OpenExportToolsColibriCommand;

    /// <inheritdoc />
    public override bool IsEnabled => objectFactory.Create<IUserState>().Principal.HasOneOfColibriPermissions(
        Permissions);

    /// <inheritdoc />
    protected override async Task<ICommandResultBase> OnExecuteAsync(
        IModalStackProviderAndMainViewModel parameters,
        CancellationToken cancellationToken)
    {
        // The await resumes on the captured context, so ToExportTools runs on the context that
        // invoked the command.
        await parameters.StartArtificialDelayForLoadingAnimation().ConfigureAwait(true);
        mainController.ToExportTools();
        return CommandResult.CreateSuccessCommandResult();
    }
}
