/*
 * Runs a caller-supplied element-opening routine and turns its outcome into a log entry and a
 * toast on the main view model. Exceptions thrown by the routine are caught here and are not
 * rethrown, so the awaiting caller sees a completed task. A failed result, a user-friendly
 * exception and any other exception each get their own log level and message.
 */
using Selratia.Domain.Commands;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Task = System.Threading.Tasks.Task;

namespace Selratia.Ui.Commands
{
  public static class ContextMenuCommandExtension
  {
    /// <summary>
    /// Signature of the routine that opens a selected element; a returned result with Success false
    /// is treated as a failure.
    /// </summary>
    public delegate Task<ICommandResultBase> OpenElementOverride<TParameters>(object sender,
      ElementSelectedEventArgs elementSelectedEventArgs, IMainViewModel mainViewModel, TParameters parameters,
      CancellationToken cancellationToken) where TParameters : IContextMenuParameters;

    internal static async Task OpenElementOverrideWithCatchAsync<TParameters>(
      this IContextMenuBaseCommand contextMenuCommand, IColibriLogger logger,
      OpenElementOverride<TParameters> openElementOverride, object sender,
      ElementSelectedEventArgs elementSelectedEventArgs, IMainViewModel mainViewModel, TParameters parameters,
      CancellationToken cancellationToken) where TParameters : IContextMenuParameters
    {
      try
      {
        var result = await openElementOverride(sender, elementSelectedEventArgs, mainViewModel, parameters,
          cancellationToken).ConfigureAwait(false);

        // A successful result ends here with nothing logged or shown.
        if (result.Success)
          return;

        logger.ErrorFormat("'{0}' failed, reason: '{1}'.", nameof(OpenElementOverrideWithCatchAsync), result.Message);

        // No exception was thrown for a result-level failure, so a fresh ExceptionWithStacktrace
        // is attached to the toast.
        mainViewModel.ShowMessage(result.Message, LiteralsResx.ERROR, ToastrTypeEnum.Attention,
          ToastrMessageTypeEnum.Exception, new ExceptionWithStacktrace());
      }
      catch (UserFriendlyException e)
      {
        // User-friendly exceptions are logged only at debug level, and their Reason is shown
        // directly with no exception attached.
        logger.Debug(e.Reason, e);

        mainViewModel.ShowMessage(e.Reason, LiteralsResx.ERROR, ToastrTypeEnum.Attention,
          ToastrMessageTypeEnum.Exception, null);
      }
      catch (Exception e)
      {
        logger.Error(e.Message, e);

        // Any other exception shows only the generic error literal as text, so the raw message
        // stays out of the toast, while the exception itself is still passed along.
        mainViewModel.ShowMessage(LiteralsResx.ERROR, LiteralsResx.ERROR, ToastrTypeEnum.Attention,
          ToastrMessageTypeEnum.Exception, e);
      }
    }
  }
}
