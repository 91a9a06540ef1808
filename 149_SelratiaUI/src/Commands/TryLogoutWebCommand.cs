/*
 * Logs out of the web session and returns to the login view. If the current view model is not
 * IClosableAware, or it reports it can close, the command forces an empty view, sets the login
 * state to logged out and transitions to login straight away. Otherwise the same logout runs as
 * the close callback of TryCloseAsync, alongside a loading-animation delay of 400. Both paths
 * report success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class TryLogoutWebCommand(IColibriLoggerSingleton logger, ILoginStateController loginStateController, IObjectFactory objectFactory)
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory), ITryLogoutCommand
{

    #region IMainMenuCommand Members

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.LogoutWebColibriCommand;

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // This is the fast path: either no closability check exists, or the current view agrees to
        // close, so TryCloseAsync isn't needed.
        if (parameters.CurrentViewModel is not IClosableAware closableAware || closableAware.CanClose())
        {
            // The current view is replaced with an empty one before the login state changes.
            await parameters.ForceSetCurrentViewModelAsync(new SelratiaEmptyViewModel(), cancellationToken, 10000).ConfigureAwait(false);
            // State is set to logged out and awaited before the transition, so the login view
            // appears only after logout has completed.
            await loginStateController.ToLogoutStateAsync(cancellationToken).ConfigureAwait(false);
            await parameters.DoTransitionToLoginAsync(cancellationToken).ConfigureAwait(false);

            return Domain.Commands.CommandResult.CreateSuccessCommandResult();
        }

        // The logout steps become the close callback, so whether they run is decided by
        // TryCloseAsync.
        await parameters.TryCloseAsync(async () =>
                                       {
                                           // The delay task is started but not awaited here. It
                                           // runs alongside the logout steps and is awaited at the
                                           // end, so the callback lasts at least as long as the
                                           // delay.
                                           Task loadingAnimationDone = parameters.StartArtificialDelayForLoadingAnimation(400);

                                           // Both operands of | are evaluated. A view that isn't
                                           // IClosableAware gives null from ?.CanClose(), and null
                                           // == true is false, so an empty view or one that now
                                           // agrees to close is kept as is.
                                           if (parameters.CurrentViewModel is SelratiaEmptyViewModel | (parameters.CurrentViewModel as IClosableAware)?.CanClose() == true)
                                           {
                                               await loginStateController.ToLogoutStateAsync(cancellationToken).ConfigureAwait(false);
                                               await parameters.DoTransitionToLoginAsync(cancellationToken).ConfigureAwait(false);
                                           }
                                           else
                                           {
                                               // Otherwise the view is forced to an empty one
                                               // before logging out, regardless of its closability.
                                               await parameters.ForceSetCurrentViewModelAsync(new SelratiaEmptyViewModel(), cancellationToken, 0).ConfigureAwait(false);
                                               await loginStateController.ToLogoutStateAsync(cancellationToken).ConfigureAwait(false);
                                               await parameters.DoTransitionToLoginAsync(cancellationToken).ConfigureAwait(false);
                                           }

                                           // This is awaited last, so the loading animation keeps
                                           // its minimum duration even when logout finishes
                                           // quickly.
                                           await loadingAnimationDone.ConfigureAwait(false);
                                       },
                                       cancellationToken);

        // Returned once TryCloseAsync completes, whether or not it ran the callback.
        return new Domain.Commands.CommandResult(true, string.Empty);
    }
    #endregion
}
