/*
 * Context-menu command that pushes a recipe and shade and hands all the work to
 * PushRecipeAndShadeUiService. The context-menu path runs OnExecuteAsync, which calls the
 * service's ExecuteAsync with the menu parameters. SendToFastTrackFromClassicAsync is a separate
 * entry point; it takes collection and product-template delegates, a toast provider and a recipe
 * id, and calls SendToPosAsyncFromClassic. Both paths return success once the service call
 * completes, and service exceptions propagate to the caller.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Hub.Services;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.Commands
{
    public class PushAndForwardRecipeAndShadePhysicalCommand : BaseCommandAsyncWithBaseResult<SendRecipeToDestinationParameters>, IContextMenuCommand<SendRecipeToDestinationParameters>
    {
        private readonly PushRecipeAndShadeUiService pushUiService;

        public PushAndForwardRecipeAndShadePhysicalCommand(IColibriLoggerSingleton logger,
                                                           PushRecipeAndShadeUiService pushUiService,
                                                           IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.pushUiService = pushUiService;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.PushAndForwardRecipeAndShadePhysicalCommand;

        protected override Task<ICommandResultBase> OnExecuteAsync(SendRecipeToDestinationParameters parameters, CancellationToken cancellationToken)
        {
            return SendToFastTrackAsync(parameters, cancellationToken);
        }

        /// <summary>
        /// Passes true as the service's fifth argument, and the caller supplies the delegates that
        /// choose the collection and product template. Unlike the context-menu path, this await has
        /// no ConfigureAwait(false), so it resumes on the captured context.
        /// </summary>
        public async Task<ICommandResultBase> SendToFastTrackFromClassicAsync(PushRecipeAndShadeUiService.SelectCollectionDelegate selectCollectionDelegate,
                                                                              PushRecipeAndShadeUiService.ProductTemplateOidDelegate productTemplateOidDelegate,
                                                                              IToastProvider toastProvider, Guid recipeOid, CancellationToken ct)
        {
            await pushUiService.SendToPosAsyncFromClassic(selectCollectionDelegate, productTemplateOidDelegate, toastProvider, recipeOid, true, ct);
            return CommandResult.CreateSuccessCommandResult();
        }

        /// <summary>
        /// Availability is entirely the service's IsSendAllowed decision on the same parameters.
        /// </summary>
        public bool CanExecute(SendRecipeToDestinationParameters contextMenuParameters) => pushUiService.IsSendAllowed(contextMenuParameters);


        private async Task<ICommandResultBase> SendToFastTrackAsync(SendRecipeToDestinationParameters parameters, CancellationToken cancellationToken)
        {
            await pushUiService.ExecuteAsync(parameters, cancellationToken).ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }
    }
}
