/*
 * Supplies a global maintenance message settings view model to its caller. The command takes no
 * parameters. OnExecuteAsync creates the view model through the object factory and returns it
 * inside a successful command result. It completes synchronously through Task.FromResult.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;

namespace Selratia.Ui.Commands
{
    public class GlobalMaintenanceMessageSettingsCommand : BaseCommandAsync<GlobalMaintenanceMessageSettingsViewModel>
    {
        private readonly IObjectFactory objectFactory;

        public GlobalMaintenanceMessageSettingsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditGlobalMaintenanceMessageSettingsColibriCommand;

        protected override Task<ICommandResult<GlobalMaintenanceMessageSettingsViewModel>> OnExecuteAsync(CancellationToken cancellationToken)
        {
            // A view model is requested from the factory on each execution and becomes the value
            // of the result.
            var command = objectFactory.Create<GlobalMaintenanceMessageSettingsViewModel>();
            // The task is already complete when returned, so awaiting callers continue immediately
            // with the view model.
            return Task.FromResult<ICommandResult<GlobalMaintenanceMessageSettingsViewModel>>(new CommandResult<GlobalMaintenanceMessageSettingsViewModel>(true, "", command));
        }
    }
}
