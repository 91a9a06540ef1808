/*
 * Supplies a production recipe settings view model to its caller. The command takes no parameters.
 * OnExecuteAsync creates the view model through the object factory and wraps it in a successful
 * command result. It completes synchronously through Task.FromResult.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;

namespace Selratia.Ui.Commands
{
    public class EditProductionRecipeSettingsCommand : BaseCommandAsync<ProductionRecipeSettingsViewModel>
    {
        private readonly IObjectFactory objectFactory;

        public EditProductionRecipeSettingsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditProductionAssessmentSettingsColibriCommand;
        
        protected override Task<ICommandResult<ProductionRecipeSettingsViewModel>> OnExecuteAsync(CancellationToken cancellationToken)
        {
            // A view model is requested from the factory on each execution and becomes the value
            // of the result.
            var command = objectFactory.Create<ProductionRecipeSettingsViewModel>();
            // The task is already complete when returned, so no asynchronous work takes place
            // here.
            return Task.FromResult<ICommandResult<ProductionRecipeSettingsViewModel>>(new CommandResult<ProductionRecipeSettingsViewModel>(true, "", command));
        }
    }

}
