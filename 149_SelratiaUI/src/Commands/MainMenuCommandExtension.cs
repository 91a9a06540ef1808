/*
 * Runs an element-opening delegate for a main menu command and turns every outcome into a log
 * entry, plus a warning toast when it fails. No exception escapes to the caller. A failed result
 * shows its message, a UserFriendlyException shows its Reason, and any other exception shows only
 * the generic error literal.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands;

public static class MainMenuCommandExtension
{
    /// <summary>
    /// The delegate does the actual work. This method only decides how its outcome is logged and
    /// shown.
    /// </summary>
    internal static async Task OpenElementOverrideWithCatchAsync(this IMainMenuCommand                  mainMenuCommand,
                                                                 IColibriLogger                         logger,
                                                                 OpenElementOverride                    openElementOverride,
                                                                 object                                 sender,
                                                                 ElementSelectedEventArgs               elementSelectedEventArgs,
                                                                 IModalStackProviderAndMainViewModel    mainViewModel,
                                                                 CancellationToken                      cancellationToken)
    {
        try
        {
            ICommandResultBase result = await openElementOverride(sender, elementSelectedEventArgs, mainViewModel, cancellationToken).ConfigureAwait(false);

            // A successful result returns here, with no log entry and no toast.
            if (result.Success == true)

                return;

            logger.ErrorFormat("'{0}' failed, reason: '{1}'.", nameof(OpenElementOverrideWithCatchAsync), result.Message);

            // A fresh ExceptionWithStacktrace is attached because a failed result carries no
            // exception of its own.
            mainViewModel.ShowMessage(result.Message,  LiteralsResx.ERROR, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Short, new ExceptionWithStacktrace());
        }

        catch (UserFriendlyException ufe)
        {
            // This is logged at Debug, not Error. Its Reason goes straight to the toast, with no
            // exception attached.
            logger.Debug(ufe.Reason, ufe);

            mainViewModel.ShowMessage(ufe.Reason, LiteralsResx.ERROR, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Short, null);
        }    

        catch (Exception exc)
        {
            // For any other exception, the full message is logged as an error, while the toast
            // shows only the ERROR literal as both text and title and carries the exception.
            logger.Error(exc.Message, exc);

            mainViewModel.ShowMessage(LiteralsResx.ERROR, LiteralsResx.ERROR, ToastModel.ToastrTypeEnum.Warning, ToastModel.ToastrMessageTypeEnum.Short, exc);
        }
    }

    /// <summary>
    /// This is the signature the wrapped action must match. It receives the event sender, the
    /// selected element's arguments, the main view model and the token, and returns a command
    /// result.
    /// </summary>
    public delegate Task<ICommandResultBase> OpenElementOverride(object sender, ElementSelectedEventArgs elementSelectedEventArgs, IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken);
}
