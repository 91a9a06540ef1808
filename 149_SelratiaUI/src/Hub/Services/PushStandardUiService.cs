/*
 * Pushes standards to the hub from the UI, either into an existing collection picked in a dialog
 * or into a new collection named in a dialog. Both paths get their samples the same way: the
 * previewed selection when no folder is given, otherwise the standards returned by the folder
 * query. The existing-collection path hands its push to SelectCollectionUiService as a callback
 * and reports the result with a toast whose wording depends on success and on excluded standards.
 * The new-collection path checks the name against the hub before it loads and pushes, and it
 * reports push results and push errors through toasts on the current view model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.ColorHub.Abstractions.Dtos.FromColibriDtos;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Exceptions;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Library.Models;
using Selratia.Ui.Library.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Toastr;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.Hub.Services
{
    public class PushStandardUiService
    {
        private readonly IPushStandardService pushStandardService;
        private readonly IObjectFactory objectFactory;
        private readonly IHubCollectionService hubCollectionService;
        private readonly IColibriLogger logger;
        private readonly SelectCollectionUiService selectCollectionUiService;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IFolderRepository folderRepository;
        private readonly IUserState userState;
        private readonly IStandardRepository standardRepository;

        public PushStandardUiService(IPushStandardService pushStandardService,
            IObjectFactory objectFactory, IHubCollectionService hubCollectionService, IColibriLogger logger,
            SelectCollectionUiService selectCollectionUiService, IDataBrowserBizService dataBrowserBizService, IFolderRepository folderRepository, IUserState userState, IStandardRepository standardRepository)
        {
            this.standardRepository = standardRepository;
            this.pushStandardService = pushStandardService;
            this.objectFactory = objectFactory;
            this.hubCollectionService = hubCollectionService;
            this.logger = logger;
            this.selectCollectionUiService = selectCollectionUiService;
            this.dataBrowserBizService = dataBrowserBizService;
            this.folderRepository = folderRepository;
            this.userState = userState;
        }

        /// <summary>
        /// Returns once the selection dialog is set up and its list has been refreshed. The push
        /// itself runs later, and only when the dialog's accept action invokes the callback.
        /// </summary>
        public Task SelectCollectionAndPushStandardToHubAsync(PushStandardToHubCommandParameters parameters, HubStandardPushMode mode, CancellationToken ct)
        {
            return SelectCollectionAndPushStandardToHubInternalAsync(parameters, mode, ct);
        }

        private async Task SelectCollectionAndPushStandardToHubInternalAsync(PushStandardToHubCommandParameters parameters, HubStandardPushMode mode,
            CancellationToken ct)
        {
            // Passing true includes empty collections as targets. Exceptions from the callback are
            // caught by SelectCollectionUiService and shown there as a generic error toast.
            await selectCollectionUiService.SelectCollectionAsync(
                parameters.ToastProvider,
                parameters.ModalStackProvider,
                true,
                async (_, collection) =>
                {
                    var pushStandardsSuccessResult = await GetPushStandardsResult(parameters, mode, collection, ct);
                    
                    ShowToastr(parameters, pushStandardsSuccessResult);
                },
            ct: ct);
        }

        /// <summary>
        /// Loads the standards, collects their OIDs and pushes them to the chosen collection. An
        /// empty selection throws before any push request is made.
        /// </summary>
        private async Task<PushStandardsSuccessResult> GetPushStandardsResult(PushStandardToHubCommandParameters parameters,
            HubStandardPushMode mode,
            CollectionPreview collectionPreview, CancellationToken ct)
        {
            var selectedCollectionOid = collectionPreview.Oid;

            // Because of ConfigureAwait(false), the rest of this method, including the push call,
            // may continue off the calling context.
            var loadedItems = await LoadStandardsAsync(parameters.Items, parameters.FolderOid, ct).ConfigureAwait(false);
            logger.DebugFormat("Reloading '{0}' items results in '{1}' samples.", parameters.Items.Count, loadedItems.Count);

            var sampleOids = loadedItems.Select(i => i.Oid).ToList();
            // An empty result can come from an empty selection or from a folder with no standards.
            // The localized exception reaches the catch in SelectCollectionUiService, which shows
            // a generic message rather than this text.
            if (sampleOids.Count == 0)
            {
                logger.Error($"No sample OIDs found from loaded samples.");
                throw new Exception(LiteralsResx.NoStandardsSelected);
            }

            return await pushStandardService.PushStandards(sampleOids, mode, selectedCollectionOid, ct);
        }

        /// <summary>
        /// Chooses the source by folderOid. Guid.Empty means the previewed items are loaded as
        /// selected. Any other value ignores items and loads the standards returned for that folder
        /// by the recursive folder query.
        /// </summary>
        private async Task<List<AbstractSample>> LoadStandardsAsync(
            IReadOnlyCollection<IPreviewElement> items,
            Guid folderOid,
            CancellationToken ct = default)
        {
            if (folderOid == Guid.Empty)
                return (await dataBrowserBizService.LoadElementsAsync(items, ct)).IgnoringCast<AbstractSample>();
            return (await folderRepository.GetStandardByFolderRecursiveAsync(standardRepository, userState, folderOid, ct)).IgnoringCast<AbstractSample>();
        }

        /// <summary>
        /// Picks the message, title and toast type from two flags. For example, PushSuccessful true
        /// with two excluded standards gives the partial-success message under the success title,
        /// but as an error-type toast. Only a full success with nothing excluded is shown as
        /// ToastSuccess.
        /// </summary>
        private void ShowToastr(PushStandardToHubCommandParameters parameters, PushStandardsSuccessResult pushStandardsSuccessResult)
        {
            var pushSuccess = pushStandardsSuccessResult.PushSuccessful;
            var anyExcludedStandards = pushStandardsSuccessResult.ExcludedStandards.Any();
            
            // A failure with excluded standards is reported as unsupported geometry. A failure
            // with nothing excluded gets the plain failure message.
            string toastrMessage = pushSuccess ?
                    anyExcludedStandards ? 
                    LiteralsResx.StandardPushPartialSuccessMessage 
                    : LiteralsResx.StandardPushSuccessMessage
                : anyExcludedStandards ? 
                    LiteralsResx.StandardPushFailedUnsupportedGeometryMessage 
                    : LiteralsResx.StandardPushFailedMessage;
            
            string toastrHeading = pushSuccess ?
                LiteralsResx.StandardPushSuccessTitle 
                : LiteralsResx.StandardPushFailedTitle;
            
            var type = ToastrTypeEnum.Hmi;
            var ramphastosType = pushSuccess && !anyExcludedStandards
                ? ToastrMessageTypeEnum.ToastSuccess
                : ToastrMessageTypeEnum.ToastError;
            
            parameters.MainViewModel.CurrentViewModel.CreateToastr(
                toastrMessage,
                toastrHeading,
                type,
                ramphastosType, null);
        }

        /// <summary>
        /// Returns a completed task at once. The name check, load and push run only inside the
        /// dialog's accept action, so a caller awaiting this method does not wait for the push.
        /// </summary>
        public Task CreateNewCollectionAndPushStandardToHubAsync(PushStandardToNewCollectionCommandParameters parameters, CancellationToken ct)
        {
            // The same view model instance is shown in the dialog and read by the accept action,
            // so Name holds whatever the user entered when they accepted.
            var nameViewModel = objectFactory.Create<ChangeNameViewModel>();
            
            TriggerModalDialog(async () =>
            {
                // If no name is set, dont proceed.
                if (string.IsNullOrEmpty(nameViewModel.Name))
                {
                    parameters.RamphastosNameExistsMessageBox.Show(
                        LiteralsResx.CollectionNameCannotBeEmpty, "",
                        MessageBoxButtons.Ok);
                    // Returns false to the dialog for an empty name, before any hub request or
                    // sample load has been made.
                    return false;
                }

                // The hub is asked whether the name is taken before anything is loaded, so a
                // duplicate name costs no sample load.
                var collectionNameExists = await hubCollectionService.CollectionNameExistsAsync(nameViewModel.Name, ct);

                // If folder with the same name already exists, dont proceed.
                if (collectionNameExists)
                {
                    parameters.RamphastosNameExistsMessageBox.Show(LiteralsResx.CollectionNameExistsInHub, "",
                        MessageBoxButtons.Ok);
                    return false;
                }

                var standards = await LoadStandardsAsync(parameters.Items, parameters.FolderOid, ct);
                var oids = standards.Select(i => i.Oid).ToArray();

                // This throw sits outside the try below, so these catch blocks do not turn it into
                // a toast; it leaves the accept action as an exception.
                if (oids.Length == 0)
                {
                    throw new Exception(LiteralsResx.NoStandardsSelected);
                }

                try
                {
                    // A false result means the service reported failure without throwing. Both
                    // outcomes produce a toast.
                    var pushSuccessful = await pushStandardService.PushStandardsToNewCollectionAsync(oids, nameViewModel.Name, ct);

                    if (pushSuccessful)
                    {
                        parameters.MainViewModel.CurrentViewModel.CreateToastr(LiteralsResx.StandardPushSuccessMessage,
                            LiteralsResx.StandardPushSuccessTitle, ToastrTypeEnum.Hmi, ToastrMessageTypeEnum.ToastSuccess, null);
                    }
                    else
                    {
                        parameters.MainViewModel.CurrentViewModel.CreateToastr(LiteralsResx.StandardPushFailedMessage,
                            LiteralsResx.StandardPushFailedTitle, ToastrTypeEnum.Hmi, ToastrMessageTypeEnum.ToastError,
                            null);
                    }
                }
                catch (BadRequestException badRequestException)
                {
                    // BadRequestException must precede the general catch. That order lets its
                    // Reason text be shown to the user instead of the generic failure message.
                    logger.Error(badRequestException);

                    parameters.MainViewModel.CurrentViewModel.CreateToastr(badRequestException.Reason, LiteralsResx.StandardPushFailedTitle, ToastrTypeEnum.Hmi, ToastrMessageTypeEnum.ToastError, null);
                }
                catch (Exception exception)
                {
                    // Any other failure is logged and shown with the generic failure message.
                    logger.Error(exception);

                    parameters.MainViewModel.CurrentViewModel.CreateToastr(LiteralsResx.StandardPushFailedMessage,
                        LiteralsResx.StandardPushFailedTitle, ToastrTypeEnum.Hmi, ToastrMessageTypeEnum.ToastError,
                        null);
                }

                // Returns true after any push attempt, successful or not, because the outcome has
                // already been shown as a toast.
                return true;
            }, nameViewModel, LiteralsResx.PushStandardToNewCollection, LiteralsResx.PushLabel,
                LiteralsResx.CANCEL, parameters.ModalStackProvider);

            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Shows the naming dialog on the given modal stack. If either the view model or the stack
        /// is null, the method only logs and returns, so no dialog appears and modalAction never
        /// runs.
        /// </summary>
        private void TriggerModalDialog(Func<Task<bool>> modalAction, ChangeNameViewModel? folderNameViewModel, string title,
            string acceptButtonString, string cancelButtonName, IModalStackProvider modalStackProvider)
        {
            if (folderNameViewModel is null)
            {
                logger.Debug("folderNameViewModel was null. No modal dialog.");
                return;
            }

            if (modalStackProvider is null)
            {
                logger.Warn("Root is not an IModalStackProvider. No modal dialog.");
                return;
            }

            modalStackProvider.ModalStackViewModel.PushModalDialog(title, folderNameViewModel,
                acceptButtonString, cancelButtonName, modalAction,
                async () =>
                {
                    // The cancel action only yields for 1 ms and then reports true.
                    await Task.Delay(1).ConfigureAwait(false);
                    return true;
                }, ModalDialogSize.Small);
        }
    }
}
