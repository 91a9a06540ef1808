/*
 * Pushes a set of recipes to a color hub destination and assigns them to a product template in the
 * same step. There are two ways in: ExecuteAsync resolves the selected items and folder to recipe
 * oids first, while SendToPosAsyncFromClassic starts from a single recipe oid. Both continue in
 * the private ExecuteInternalAsync, which tries to guess the product template and shows a modal
 * selection when the guess is not unique. The chosen template goes to
 * OpenEventHandlerProductTemplate, which runs the push in the background. The public
 * ExecuteInternalAsync overload then turns the push result into log entries and toasts.
 */
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbModelFragments.Folder;
using Selratia.Domain.DbModelFragments.SpectralPrediction;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.Hub.Services;

public class PushRecipeAndDirectlyAssignUiService
{
    private readonly IColibriLoggerSingleton logger;
    private readonly ILibraryUiService libraryUiService;
    private readonly ISendRecipeToColorHubDestinationService sendRecipeToColorHubDestinationService;
    private readonly HubProductGuessingUiService hubProductGuessingUiService;
    private readonly RecipeOidLoader recipeOidLoader;
    private readonly IDataBrowserBizService dataBrowserBizService;

    public PushRecipeAndDirectlyAssignUiService(
        ILibraryUiService libraryUiService,
        ISendRecipeToColorHubDestinationService sendRecipeToColorHubDestinationService,
        IColibriLoggerSingleton logger, HubProductGuessingUiService hubProductGuessingUiService,
        RecipeOidLoader recipeOidLoader, IDataBrowserBizService dataBrowserBizService)
    {
        this.libraryUiService = libraryUiService;
        this.sendRecipeToColorHubDestinationService = sendRecipeToColorHubDestinationService;
        this.logger = logger;
        this.hubProductGuessingUiService = hubProductGuessingUiService;
        this.recipeOidLoader = recipeOidLoader;
        this.dataBrowserBizService = dataBrowserBizService;
    }

    /// <summary>
    /// Decides whether sending is offered. Only the Result folder type qualifies, and its root
    /// folder is excluded.
    /// </summary>
    public bool IsSendAllowed(SendRecipeToDestinationParameters parameters)
    {
        if (parameters.FolderType != FolderType.Result)
            return false;
        
        if (parameters.FolderType?.RootFolderOid == parameters.FolderOid)
            return false;
        
        // A non-empty folder oid is enough on its own; otherwise the first item decides. Example:
        // with an empty FolderOid and no items, FirstOrDefault yields null, which matches none of
        // the listed types, so the result is false.
        return parameters.FolderOid != Guid.Empty || parameters.Items?.FirstOrDefault() is Result or Recipe or LibraryRecipeDto;
    }

    public async Task ExecuteAsync(SendRecipeToDestinationParameters parameters, CancellationToken ct = default)
    {
        var recipeOids = await GetRecipeOidsAsync(parameters, ct);
        await ExecuteInternalAsync(parameters.MainViewModel, parameters.ToastProvider, recipeOids, ct);
    }

    private async Task<IReadOnlyCollection<Guid>> GetRecipeOidsAsync(
        SendRecipeToDestinationParameters parameters,
        CancellationToken ct = default)
    {
        // When Items is null, an empty oid array is passed, so the loader still works from the
        // folder oid alone.
        return await recipeOidLoader.GetRecipeOidsAsync(parameters.Items?.Select(i => i.Oid).ToArray() ?? [], parameters.FolderOid, ct);
    }

    private async Task ExecuteInternalAsync(
        IMainViewModel? mainViewModel,
        IToastProvider toastProvider,
        IReadOnlyCollection<Guid> recipeOids,
        CancellationToken ct = default)
    {
        // The progress reporter is created once and reused by whichever path does the push,
        // including the one started later from the dialog callback.
        var progress = await LibraryUiProgressService.CreateProgressAsync(toastProvider).ConfigureAwait(false);

        // The recipes are loaded as Result elements because the product template guess works on
        // preview elements.
        var elements = await dataBrowserBizService.LoadElementsForNavigationAsync(typeof(Result), recipeOids.ToArray()!, ct);
        
        var productTemplateOids = await hubProductGuessingUiService.TryToGuessProductTemplateOidAsync(elements.IgnoringCast<IPreviewElement>(), ct);

        // Only a unique guess skips the dialog. A count of 0 or 2 leads to one of the branches
        // below.
        if (productTemplateOids.Count == 1)
        {
            logger.Debug("We were able to guess the product template and therefore the product to be used - no need to show the product template selection. Go.");
            await OpenEventHandlerProductTemplate(toastProvider, productTemplateOids.Single(), recipeOids, progress, ct);
        }
        else if (mainViewModel == null)
        {
            // SendToPosAsyncFromClassic passes no main view model, so there is no window to show
            // the product template selection in: nothing is pushed, and the user is told so.
            logger.Error("No MainViewModel available to show the product template selection.");
            toastProvider?.CreateToastr(LiteralsResx.ERROR, LiteralsResx.ERROR, ToastrTypeEnum.ErrorMessage,
                ToastrMessageTypeEnum.ImportantMessage, null);
        }
        else
        {
            logger.Debug("We could not guess the product template and therefore show the product template selection.");
            // The push happens in the dialog's selection callback. Cancelling does nothing, so
            // nothing is pushed and no toast is shown.
            await
                libraryUiService.SelectProductTemplateFromModalLibraryAsync(mainViewModel.CurrentViewModel,
                        (_, e) => OpenEventHandlerProductTemplate(e, toastProvider, recipeOids, progress, ct),
                        () => { /* cancel */ }, ct)
                    .ConfigureAwait(false);
        }
    }

    public async Task SendToPosAsyncFromClassic(IToastProvider toastProvider, Guid recipeOid, CancellationToken ct)
    {
        var oidList = new List<Guid> { recipeOid };
        // No main view model is passed, so a non-unique guess ends in the error toast instead of a
        // dialog.
        await ExecuteInternalAsync(null, toastProvider, oidList, ct);
    }

    private Task OpenEventHandlerProductTemplate(
        ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric,
        IToastProvider? toastProvider,
        IReadOnlyCollection<Guid> recipeOids,
        IProgress<Domain.ProgressInformation> progress,
        CancellationToken ct)
    {
        // If no element was selected, Guid.Empty is passed on as the product template oid rather
        // than stopping here.
        var productTemplateOid = elementSelectedEventArgsGeneric.Elements.FirstOrDefault()?.Oid ?? Guid.Empty;
        return OpenEventHandlerProductTemplate(toastProvider, productTemplateOid, recipeOids, progress, ct);
    }

    private Task OpenEventHandlerProductTemplate(
        IToastProvider? toastProvider,
        Guid productTemplateOid,
        IReadOnlyCollection<Guid> recipeOids,
        IProgress<Domain.ProgressInformation> progress,
        CancellationToken ct)
    {
        // The push is fire-and-forget. This method returns a completed task at once, so awaiting
        // callers do not wait for the push, and its exceptions never reach them; they are logged
        // and shown as an error toast instead. Because ct is also given to Task.Run, a token
        // cancelled before the work starts means the delegate never runs and nothing is reported.
        _ = Task.Run(async () =>
        {
            try
            {
                await ExecuteInternalAsync(toastProvider, productTemplateOid, recipeOids, progress, ct)
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                logger.Error("Sending recipes to POS failed.", e);
                toastProvider?.CreateToastr(LiteralsResx.ERROR, LiteralsResx.ERROR, ToastrTypeEnum.ErrorMessage,
                    ToastrMessageTypeEnum.ImportantMessage, e);
            }
        }, ct);
        return Task.CompletedTask;
    }

    /// <summary>
    /// Reports the push outcome. A successful push may still carry messages, which appear as
    /// auto-hiding warnings. On failure, each message is logged and shown as an important error
    /// toast.
    /// </summary>
    public async Task ExecuteInternalAsync(
        IToastProvider? toastProvider,
        Guid productTemplateOid,
        IReadOnlyCollection<Guid> recipeOids,
        IProgress<Domain.ProgressInformation> progress,
        CancellationToken ct)
    {
        var (result, errorMessage, sendRecipeToColorHubDestinationResultDto) =
            await sendRecipeToColorHubDestinationService
                .PushRecipeAndDirectlyAssignToColorHubAsync(recipeOids, productTemplateOid, progress, ct)
                .ConfigureAwait(false);

        if (result)
        {
            logger.Debug("Push of recipes with direct assignment completed.");
            foreach (var errorMessage1 in sendRecipeToColorHubDestinationResultDto.ErrorMessages)
            {
                toastProvider.CreateToastr(errorMessage1, LiteralsResx.WARNING, ToastrTypeEnum.WarningMessage,
                    ToastrMessageTypeEnum.AutoHide, null);
            }
        }
        else
        {
            logger.ErrorFormat("Push of recipes with direct assignment failed: '{0}'", errorMessage);

            foreach (var errorMessage1 in sendRecipeToColorHubDestinationResultDto.ErrorMessages)
            {
                logger.Error(errorMessage1);
                toastProvider?.CreateToastr(errorMessage1,
                    LiteralsResx.ERROR,
                    ToastrTypeEnum.ErrorMessage,
                    ToastrMessageTypeEnum.ImportantMessage,
                    null);
            }

            // Falls back to the overall error message, so a failure without detailed messages
            // still shows one toast.
            if (sendRecipeToColorHubDestinationResultDto.ErrorMessages.Count == 0)
            {
                toastProvider?.CreateToastr(errorMessage,
                    LiteralsResx.ERROR,
                    ToastrTypeEnum.Error,
                    ToastrMessageTypeEnum.ImportantMessage,
                    null);
            }
        }
    }
}
