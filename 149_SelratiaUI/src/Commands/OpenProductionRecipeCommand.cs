/*
 * Opens the production recipe screen by creating a ProductionRecipeViewModel through the object
 * factory and making it the current view model of the supplied provider. No initialization call is
 * made on the new view model before the switch. The command reports success as soon as
 * SetCurrentViewModelAsync completes.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ProductionRecipe.ViewModels;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands
{
    public class OpenProductionRecipeCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IOpenProductionRecipeCommand
    {
        private readonly IObjectFactory objectFactory;

        public OpenProductionRecipeCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }
        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenProductionRecipeColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            var vm = this.objectFactory.Create<ProductionRecipeViewModel>();

            await parameters.SetCurrentViewModelAsync(vm, cancellationToken).ConfigureAwait(false);
            return new CommandResult(true, string.Empty);
        }
    }
}
