/*
 * Pushes recipes and shades to the color hub from the UI. IsSendAllowed decides whether the
 * command is offered. The parameters overload of ExecuteAsync resolves recipe oids and passes two
 * polling pickers as delegates to the core overload. That overload loads the recipes as Result
 * elements and tries to guess one product template, falling back to the picker.
 * OpenEventHandlerProductTemplate2 then starts the push on a background task, which picks a
 * collection and calls the destination service. Because of this hand-off, ExecuteAsync finishes
 * before the push does, and failures only appear as a logged error and an error toast.
 */
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Toastr;

namespace Selratia.Ui.Hub.Services
{
    public class PushRecipeAndShadeUiService
    {
        /// <summary>
        /// Returns the product template oid the user picked, or Guid.Empty when nothing usable was
        /// chosen; an empty result makes the core ExecuteAsync return without pushing.
        /// </summary>
        public delegate Task<Guid> ProductTemplateOidDelegate();

        /// <summary>
        /// Returns the collection oid the user picked. ExecuteInternalAsync calls it only when no
        /// closed-assignment collection is configured, and forwards the result unchanged, empty or
        /// not.
        /// </summary>
        public delegate Task<Guid> SelectCollectionDelegate();

        private readonly Selratia.Domain.Interfaces.Services.IColibriLoggerSingleton logger;
        private readonly ILibraryUiService libraryUiService;
        private readonly ISendRecipeToColorHubDestinationService sendRecipeToColorHubDestinationService;
        private readonly IHubSettingService hubSettingService;
        private readonly IHubProductGuessingService hubProductGuessingUiService;
        private readonly SelectCollectionUiService selectCollectionUiService;
        private readonly RecipeOidLoader recipeOidLoader;
        private readonly IDataBrowserBizService dataBrowserBizService;

        public PushRecipeAndShadeUiService(ILibraryUiService libraryUiService, ISendRecipeToColorHubDestinationService sendRecipeToColorHubDestinationService, IColibriLoggerSingleton logger, IHubSettingService hubSettingService, IHubProductGuessingService hubProductGuessingUiService, SelectCollectionUiService selectCollectionUiService, RecipeOidLoader recipeOidLoader, IDataBrowserBizService dataBrowserBizService)
        {
            this.libraryUiService = libraryUiService;
            this.sendRecipeToColorHubDestinationService = sendRecipeToColorHubDestinationService;
            this.logger = logger;
            this.hubSettingService = hubSettingService;
            this.hubProductGuessingUiService = hubProductGuessingUiService;
            this.selectCollectionUiService = selectCollectionUiService;
            this.recipeOidLoader = recipeOidLoader;
            this.dataBrowserBizService = dataBrowserBizService;
        }

        /// <summary>
        /// Allows sending only when the folder resolves to the Result folder type and is not that
        /// type's root. There must also be a non-empty folder oid, or a first item that is a
        /// Result, Recipe or LibraryRecipeDto.
        /// </summary>
        public bool IsSendAllowed(SendRecipeToDestinationParameters parameters)
        {
            var firstItem = parameters.Items.FirstOrDefault();
            IPreviewSearchResult? previewSearchResult = firstItem as IPreviewSearchResult;
            FolderType? parametersFolderType = parameters.FolderType;

            // When no folder type was passed, it is taken from the first item's search data type,
            // so search results outside a folder can still qualify. An empty Items collection
            // leaves it null, and the next check returns false.
            if (parametersFolderType == null && previewSearchResult != null)
            {
                parametersFolderType = FolderType.GetFolderType(previewSearchResult.SearchDataTypeSafe.TypeEnum);
            }

            if (parametersFolderType != FolderType.Result)
            {
                return false;
            }

            // This reads parameters.FolderType, not the derived value, so it can only match when a
            // folder type was passed in. For example, FolderType Result with FolderOid equal to
            // its RootFolderOid returns false, while a subfolder oid goes on to the final check.
            if ((parameters.FolderType?.RootFolderOid == parameters.FolderOid))
            {
                return false;
            }

            return
                (parameters.FolderOid != Guid.Empty
                || (firstItem is Result || firstItem is Recipe || firstItem is Selratia.Domain.DbModelFragments.SpectralPrediction.LibraryRecipeDto))
            ;
        }

        /// <summary>
        /// Entry point for the context menu. RecipeOidLoader turns the item oids plus the folder
        /// oid into recipe oids, and the two local functions below serve as the collection and
        /// product template pickers for the core overload.
        /// </summary>
        public async Task ExecuteAsync(SendRecipeToDestinationParameters parameters, CancellationToken ct)
        {
            var itemOids = parameters.Items.Select(i => i.Oid).ToList();
            IReadOnlyCollection<Guid>? recipeOids = await recipeOidLoader.GetRecipeOidsAsync(itemOids, parameters.FolderOid, ct);
            await Ui.ContextMenu.LibraryUiProgressService.CreateProgressAsync(parameters.ToastProvider).ConfigureAwait(false);

            await ExecuteAsync(SelectCollectionDelegate, ProductTemplateOidDelegate, parameters.ToastProvider, recipeOids, parameters.TakePhysicalAsStandard, ct);

            // Opens the collection picker and polls every 200 ms until the selection callback
            // writes a non-empty oid. Task.Delay observes ct, so cancellation during a wait ends
            // it with an OperationCanceledException rather than a normal return.
            async Task<Guid> SelectCollectionDelegate()
            {
                Guid collectionOid = Guid.Empty;
                await selectCollectionUiService.SelectCollectionAsync(parameters.ToastProvider, parameters.ModalStackProvider, false, new CollectionSelectedEventHandlerAsync((_, collection) =>
                {
                    collectionOid = collection.Oid;
                    return Task.CompletedTask;
                }), ct);
                while (!ct.IsCancellationRequested)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(200), ct);
                    if (collectionOid != Guid.Empty)
                    {
                        break;
                    }
                }

                return collectionOid;
            }

            // This works like the collection picker. Choosing an element without an oid leaves the
            // value empty, so the loop keeps waiting until ct is cancelled or the picker is cancelled.
            async Task<Guid> ProductTemplateOidDelegate()
            {
                Guid productTemplateOid = Guid.Empty;
                bool productTemplateModalClosed = false;
                await libraryUiService.SelectProductTemplateFromModalLibraryAsync(parameters.MainViewModel.CurrentViewModel,
                        (_, e) =>
                        {
                            productTemplateOid = e.Elements.FirstOrDefault()?.Oid ?? Guid.Empty;
                            return Task.CompletedTask;
                        },
                        () => { productTemplateModalClosed = true; }, ct)
                .ConfigureAwait(false);
                // Closing the modal also ends this loop. A selection made before closing is still
                // returned, because the callback has already written productTemplateOid.
                while (!ct.IsCancellationRequested && !productTemplateModalClosed)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(200), ct);
                    if (productTemplateOid != Guid.Empty)
                    {
                        break;
                    }
                }

                return productTemplateOid;
            }
        }

        /// <summary>
        /// The push runs only if the guess yields exactly one template. Zero or several candidates
        /// fall back to the user's choice; an empty choice pushes nothing.
        /// </summary>
        public async Task ExecuteAsync(
            SelectCollectionDelegate selectCollectionDelegate,
            ProductTemplateOidDelegate productTemplateOidDelegate,
            IToastProvider toastProvider,
            IReadOnlyCollection<Guid> recipeOids,
            bool takePhysicalAsStandard,
            CancellationToken ct)
        {
            // This progress instance is the one handed through to the destination service for the
            // background push.
            var progress = await Ui.ContextMenu.LibraryUiProgressService.CreateProgressAsync(toastProvider).ConfigureAwait(false);

            // Recipe oids are loaded as Result elements so the guessing service can inspect them
            // as preview elements.
            var elements = await dataBrowserBizService.LoadElementsForNavigationAsync(typeof(Result), recipeOids.ToArray(), ct);

            var productTemplateOids = await hubProductGuessingUiService.TryToGuessProductTemplateOidAsync(elements.IgnoringCast<IPreviewElement>().ToList(), ct);
            if (productTemplateOids.Count == 1)
            {
                logger.Debug("We were able to guess the product template and therefore the product to be used - no need to show the product template selection. Go.");
                // Both branches return as soon as the push has been scheduled, not when it
                // completes.
                await OpenEventHandlerProductTemplate2(selectCollectionDelegate, toastProvider, productTemplateOids.Single(), recipeOids, takePhysicalAsStandard, progress, ct);
            }
            else
            {
                logger.Debug("We could not guess the product template and therefore show the product template selection.");
                var productTemplateOid = await productTemplateOidDelegate();
                if (productTemplateOid == Guid.Empty)
                {
                    return;
                }
                await OpenEventHandlerProductTemplate2(selectCollectionDelegate, toastProvider, productTemplateOid, recipeOids, takePhysicalAsStandard, progress, ct);
            }
        }

        /// <summary>
        /// Both branches return the setting's value; an empty setting only adds an info log, and
        /// ExecuteInternalAsync then asks the user.
        /// </summary>
        private async Task<Guid> FindClosedAssignmentCollectionAsync(CancellationToken ct = default)
        {
            Guid closedA = await hubSettingService.GetClosedAssignmentCollectionOidAsync(ct).ConfigureAwait(false);
            if (closedA != Guid.Empty)
            {
                return closedA;
            }

            logger.InfoFormat("No default collection selected.");
            return Guid.Empty;
        }

        /// <summary>
        /// Wraps one recipe oid in a list and runs the same guess-or-pick flow as the multi-item
        /// path.
        /// </summary>
        public async Task SendToPosAsyncFromClassic(
            SelectCollectionDelegate selectCollectionDelegate,
            ProductTemplateOidDelegate productTemplateOidDelegate,
            IToastProvider toastProvider,
            Guid recipeOid,
            bool takePhysicalAsStandard,
            CancellationToken ct)
        {
            var recipeOids = new List<Guid>() { recipeOid };
            await ExecuteAsync(selectCollectionDelegate, productTemplateOidDelegate, toastProvider, recipeOids, takePhysicalAsStandard, ct);
        }

        /// <summary>
        /// Takes the first selected element's oid, or Guid.Empty when none is selected. It forwards
        /// that value without the empty check that ExecuteAsync applies.
        /// </summary>
        private Task OpenEventHandlerProductTemplate(
            SelectCollectionDelegate selectCollectionDelegate,
            IToastProvider toastProvider,
            ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric,
            IReadOnlyCollection<Guid> recipeOids,
            bool takePhysicalAsStandard,
            IProgress<Selratia.Domain.ProgressInformation> progress,
            CancellationToken ct)
        {
            var productTemplateOid = elementSelectedEventArgsGeneric.Elements.FirstOrDefault()?.Oid ?? Guid.Empty;
            return OpenEventHandlerProductTemplate2(selectCollectionDelegate, toastProvider, productTemplateOid, recipeOids, takePhysicalAsStandard, progress, ct);
        }

        private Task OpenEventHandlerProductTemplate2(SelectCollectionDelegate selectCollectionDelegate, IToastProvider toastProvider, Guid productTemplateOid, IReadOnlyCollection<Guid> recipeOids, bool takePhysicalAsStandard, IProgress<Selratia.Domain.ProgressInformation>? progress, CancellationToken ct)
        {
            // Cancellation is honoured only up to this point. After it, the push runs on a
            // thread-pool task with CancellationToken.None, so the caller's token cannot abort a
            // long push.
            ct.ThrowIfCancellationRequested();
            CancellationToken noCancelForLongPushOperations = CancellationToken.None;
            // The task is not awaited and the method returns a completed task at once, so
            // exceptions cannot reach the caller. The catch below is the only place they are
            // logged and shown as an error toast.
            Task.Run(async () =>
            {
                try
                {
                    await ExecuteInternalAsync(selectCollectionDelegate, toastProvider, productTemplateOid, takePhysicalAsStandard, recipeOids, progress, noCancelForLongPushOperations).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    logger.Error("Sending recipes to Hub failed.", ex);
                    toastProvider?.CreateToastr(LiteralsResx.ERROR, LiteralsResx.ERROR, ToastrTypeEnum.Error, ToastrMessageTypeEnum.ToastError, ex);
                }
            }, noCancelForLongPushOperations);
            return Task.CompletedTask;
        }

        public async Task ExecuteInternalAsync(SelectCollectionDelegate selectCollectionDelegate, IToastProvider toastProvider, Guid productTemplateOid, bool takePhysicalAsStandard, IReadOnlyCollection<Guid> recipeOids, IProgress<Selratia.Domain.ProgressInformation>? progress, CancellationToken ct)
        {
            // A configured closed-assignment collection takes precedence, and the user is asked
            // only when the setting is empty. The delegate uses whatever token it captured when it
            // was created, not the one passed here.
            Guid collectionOid = await FindClosedAssignmentCollectionAsync(ct).ConfigureAwait(false);
            if (collectionOid == Guid.Empty)
            {
                collectionOid = await selectCollectionDelegate();
            }

            await ExecuteInternalAsync(toastProvider, productTemplateOid, takePhysicalAsStandard, collectionOid, recipeOids, progress, ct);
        }

        public async Task ExecuteInternalAsync(IToastProvider toastProvider, Guid productTemplateOid, bool takePhysicalAsStandard, Guid collectionOid, IReadOnlyCollection<Guid> recipeOids, IProgress<Selratia.Domain.ProgressInformation>? progress, CancellationToken ct)
        {
            var warnings = await sendRecipeToColorHubDestinationService.PushAndForwardRecipeAndShadeToColorHubAsync(
                recipeOids,
                productTemplateOid,
                collectionOid,
                takePhysicalAsStandard, progress,
                ct
            ).ConfigureAwait(false);

            // Each returned warning becomes its own toast, built from its description and name
            // with error type and warning message type; three warnings give three toasts.
            foreach (var warning in warnings)
            {
                toastProvider.CreateToastr(
                    warning.Description,
                    warning.Name,
                    ToastrTypeEnum.Error,
                    ToastrMessageTypeEnum.ToastWarning,
                    null);
            }
        }
    }
}
