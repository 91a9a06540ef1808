/*
 * Main-menu command that opens the dealer margin editor. It creates a MarginEditorViewModel, waits
 * for its initialization, then makes it the current view model of the passed main view model.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;

namespace Selratia.Ui.Commands
{
    public class DealerMarginsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        private readonly IObjectFactory objectFactory;

        public DealerMarginsCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory): base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            MarginEditorViewModel marginsVm = objectFactory.Create<MarginEditorViewModel>();
            // Initialization completes before the editor is shown. Because of
            // ConfigureAwait(false), the rest of the method may run off the caller's
            // synchronization context. No exception is caught in this method.
            await marginsVm.InitAsync().ConfigureAwait(false);
            await parameters.SetCurrentViewModelAsync(marginsVm, cancellationToken).ConfigureAwait(false);

            return CommandResult.CreateSuccessCommandResult();
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.DealerMarginsColibriCommand;
    }
}
