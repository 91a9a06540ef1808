/*
 * Main-menu command that lets the user pick a product template from a modal library and then opens
 * the picked element. OnExecuteAsync asks the library UI service to show the selection modal over
 * the current view model, and stores the returned modal in a field. When an element is selected,
 * the handler passes the stored modal, the main view model and the selection to the service. The
 * service then opens the element and closes the modal. The field is the state shared by these two
 * methods.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.ViewModels;

namespace Selratia.Ui.Commands
{
    public class EditProductTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        private readonly ILibraryUiService libraryUiService;
        /// <summary>
        /// Holds the modal returned by the most recent execution. The selection handler reads it to
        /// tell the service which modal to close.
        /// </summary>
        private ModalViewModel modalViewModel;

        public EditProductTemplateCommand(IColibriLoggerSingleton logger, ILibraryUiService libraryUiService, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.libraryUiService = libraryUiService;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditProductTemplateColibriCommand;


        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            var modalLibraryViewModel = await libraryUiService
                .SelectProductTemplateFromModalLibraryAsync(parameters.CurrentViewModel, async (_, e) => await OpenElementEventHandlerProductTemplate(e, parameters, cancellationToken).ConfigureAwait(false), cancelAction: null, cancellationToken: cancellationToken)
                .ConfigureAwait(false);
            this.modalViewModel = modalLibraryViewModel;
                 
            return new CommandResult(true, string.Empty);
        }
        
        private async Task OpenElementEventHandlerProductTemplate(Domain.Events.ElementSelectedEventArgsGeneric<Domain.Interfaces.Ui.LibraryPreviewElements.IPreviewElement> elementSelectedEventArgsGeneric, IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Forwards the stored modal together with the selection, so that one service call both
            // opens the element and closes the modal.
            await libraryUiService.OpenElementAndCloseModalAsync(parameters, modalViewModel, elementSelectedEventArgsGeneric, cancellationToken: cancellationToken).ConfigureAwait(false);
        }
    }
}
