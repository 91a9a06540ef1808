/*
 * Opens a color quality from the library through a modal picker. Execution builds an async
 * selection handler and asks the library UI service to show a color quality selection modal over
 * the current view model. It stores the returned modal view model in a field and reports success
 * without waiting for a selection. When an element is picked, the handler hands the parameters,
 * the stored modal and the selection to the library UI service, which opens the element and closes
 * that modal.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.ViewModels;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditColorQualityCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
    {
        private readonly IWhiteLabelService whiteLabelService;
        private readonly ILibraryUiService libraryUiService;
        /// <summary>
        /// Holds the modal returned by the library service so the selection handler can pass it on
        /// for closing. It stays null until an execution's await completes, and each later
        /// execution replaces it.
        /// </summary>
        private ModalViewModel modalViewModel;

        public EditColorQualityCommand(IColibriLoggerSingleton logger, IWhiteLabelService whiteLabelService, 
            ILibraryUiService libraryUiService, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.whiteLabelService = whiteLabelService;
            this.libraryUiService = libraryUiService;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditColorQualityColibriCommand;

        public override string DisplayName => whiteLabelService.OpenColorQuality();

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // The lambda ignores the sender and captures this execution's parameters and token, so
            // a later selection is handled against the same main view model and cancellation
            // token.
            OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerAsync = async (s, e) =>
            {
                await OpenElementEventHandlerColorQuality(e, parameters, cancellationToken).ConfigureAwait(false);
            };
            // cancelAction is passed explicitly as null, and the token goes to the modal call as
            // well as to the handler.
            modalViewModel = await libraryUiService
                .SelectColorQualityFromModalLibraryAsync(parameters.CurrentViewModel,
                    openElementEventHandlerAsync, cancelAction: null, cancellationToken: cancellationToken).ConfigureAwait(false);

            return new CommandResult(true, string.Empty);
        }


        /// <summary>
        /// Reads the modalViewModel field at the moment the handler runs, not when the handler was
        /// created.
        /// </summary>
        private async Task OpenElementEventHandlerColorQuality(ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric, IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            await libraryUiService.OpenElementAndCloseModalAsync(parameters, modalViewModel,
                elementSelectedEventArgsGeneric, cancellationToken).ConfigureAwait(false);
        }
    }
}
