/*
 * Shows a modal dialog for picking a hub collection and passes the chosen collection to an async
 * callback supplied by the caller. The dialog is pushed first and its list is filled afterwards.
 * When the user accepts, the accept action validates the selection and invokes the callback with a
 * CollectionPreview. It turns cancellation into a false result, and it turns any other exception
 * into a false result plus a generic error toast.
 */
using System;
using System.Buffers;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples.ColorManager;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Exceptions;
using Selratia.Ui.Library.ViewModels;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Library.Models;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Toastr;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Startup.Common.Abstractions;
using Selratia.Framework.Interfaces;

namespace Selratia.Ui.Hub.Services
{
    public class SelectCollectionUiService
    {
        private readonly IObjectFactory objectFactory;
        private readonly IColibriLoggerSingleton logger;

        public SelectCollectionUiService(IObjectFactory objectFactory, IColibriLoggerSingleton logger)
        {
            this.objectFactory = objectFactory;
            this.logger = logger;
        }

        /// <summary>
        /// Set up and call the viewmodel 'SelectCollectionViewModel'
        /// </summary>
        /// <param name="mainViewModel"></param>
        /// <param name="modalStackProvider"></param>
        /// <param name="includeEmptyCollections"></param>
        /// <param name="onCollectionSelectedDelegate"></param>
        /// <returns></returns>
        public Task SelectCollectionAsync(IToastProvider mainViewModel, IModalStackProvider modalStackProvider, bool includeEmptyCollections, CollectionSelectedEventHandlerAsync onCollectionSelectedDelegate, CancellationToken ct = default)
        {
            return SelectCollectionInternalAsync(mainViewModel, modalStackProvider, includeEmptyCollections, onCollectionSelectedDelegate, ct);
        }
        
        private async Task SelectCollectionInternalAsync(IToastProvider mainViewModel, IModalStackProvider modalStackProvider,
            bool includeEmptyCollections, CollectionSelectedEventHandlerAsync onCollectionSelectedDelegate,
            CancellationToken ct = default)
        {
            // A null from the factory becomes an exception here, before any dialog is pushed.
            var selectCollectionViewModel = objectFactory.Create<SelectCollectionViewModel>() ?? throw new Exception("Could not create SelectCollectionViewModel");

            // The lambda defers ModalAction until the dialog's accept action fires. ct is captured
            // now and checked at that point.
            TriggerModalDialog(selectCollectionViewModel, () => ModalAction(mainViewModel, selectCollectionViewModel, onCollectionSelectedDelegate,
                        ct),
                    LiteralsResx.SelectCollection, LiteralsResx.SELECT, LiteralsResx.CANCEL, modalStackProvider);

                // Passes an empty filter text together with the caller's includeEmptyCollections
                // flag, after the dialog is already on the stack.
                await selectCollectionViewModel.RefreshFilteredCollectionsCommand("", includeEmptyCollections);
        }

        /// <summary>
        /// The cancel action reports true and does nothing else.
        /// </summary>
        private void TriggerModalDialog(SelectCollectionViewModel selectCollectionViewModel,
            Func<Task<bool>> modalAction,
            string title, string acceptButtonString, string cancelButtonName, IModalStackProvider modalStackProvider)
        {
            modalStackProvider.ModalStackViewModel.PushModalDialog(title, selectCollectionViewModel,
                acceptButtonString, cancelButtonName, modalAction, () => Task.FromResult(true), ModalDialogSize.Small);
        }

        /// <summary>
        /// Returns true only when a collection was found and the callback completed. Every other
        /// path returns false.
        /// </summary>
        private async Task<bool> ModalAction(IToastProvider toastProvider, SelectCollectionViewModel selectCollectionViewModel, CollectionSelectedEventHandlerAsync onCollectionSelectedDelegate, 
            CancellationToken ct = default)
        {

            try
            {
                ct.ThrowIfCancellationRequested();
                
                // Checks the explicit nothing-selected flag first. The code below then checks that
                // the selected OID matches an entry in the currently filtered list.
                if (selectCollectionViewModel.IsNothingSelected)
                {
                    logger.Debug("No collection selected.");
                    return false;
                }

                var selectedCollection = selectCollectionViewModel.FilteredCollections
                    .FirstOrDefault(i => i.Oid == selectCollectionViewModel.SelectedCollectionOid);

                // A match whose OID is Guid.Empty is treated the same as no match.
                if (selectedCollection is null || selectedCollection.Oid == Guid.Empty)
                {
                    logger.Debug("Selected collection not found.");
                    return false;
                }
                
                // The service itself is passed as the sender. Exceptions thrown by the callback,
                // such as push errors, land in the catches below.
                await onCollectionSelectedDelegate(this, new CollectionPreview(selectedCollection.Oid, selectedCollection.DisplayName));
                
                return true;
            }
            catch (OperationCanceledException)
            {
                // Cancellation, whether from ct or from inside the callback, is only logged at
                // debug level and shows no toast.
                logger.Debug("Cancelled");
                return false;
            }
            catch (Exception ex)
            {
                // Any other failure shows a generic support message and hands the exception to the
                // toast provider instead of rethrowing it.
                toastProvider.CreateToastr(LiteralsResx.SomethingWentWrongPleaseContactSupport,
                    LiteralsResx.ERROR, ToastrTypeEnum.Hmi, ToastrMessageTypeEnum.ToastError, ex);
                return false;
            }
        }
        
        
    }
}
