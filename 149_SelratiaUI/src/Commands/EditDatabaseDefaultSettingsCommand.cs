/*
 * Produces a database default settings view model without showing it. It asks the injected factory
 * for a view model and returns it inside a successful typed result, leaving display to the caller.
 * Unlike the surrounding edit commands, it takes no parameters and derives from the typed-result
 * base.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Settings.DatabaseSettings.App;
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands;

public class EditDatabaseDefaultSettingsCommand : BaseCommandAsync<DatabaseDefaultSettingsBaseViewModel>
{
    /// <summary>
    /// Factory that is the only source of the returned view model.
    /// </summary>
    private readonly DatabaseDefaultSettingsBaseViewModelFactory databaseDefaultSettingsBaseViewModelFactory;

    public EditDatabaseDefaultSettingsCommand(IColibriLoggerSingleton logger, 
        DatabaseDefaultSettingsBaseViewModelFactory databaseDefaultSettingsBaseViewModelFactory,
        IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.databaseDefaultSettingsBaseViewModelFactory = databaseDefaultSettingsBaseViewModelFactory;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditDatabaseDefaultSettingsColibriCommand;

    protected override Task<ICommandResult<DatabaseDefaultSettingsBaseViewModel>> OnExecuteAsync(
        CancellationToken cancellationToken)
    {
        var viewModel = databaseDefaultSettingsBaseViewModelFactory.Create();
        // Task.FromResult wraps the synchronous result. The explicit type argument gives the task
        // the interface type ICommandResult, because Task is not covariant and a Task of the
        // concrete CommandResult would not match the return type.
        return Task.FromResult<ICommandResult<DatabaseDefaultSettingsBaseViewModel>>(new CommandResult<DatabaseDefaultSettingsBaseViewModel>(true, "", viewModel));
    }
}
