/*
 * Picks a color quality template from the library through a modal and opens it. OnExecuteAsync
 * builds an async handler bound to the current parameters and token, then requests the template
 * selection modal over the current view model. It stores the resulting modal view model and
 * reports success immediately. A later selection runs the handler, which asks the library UI
 * service to open the chosen element and close the stored modal.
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
    public class EditColorQualityTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
    {
        private readonly IWhiteLabelService whiteLabelService;
        private readonly ILibraryUiService libraryUiService;
        /// <summary>
        /// Written by OnExecuteAsync once the library call returns and read by the selection
        /// handler. Until then it is null, and a second execution replaces the stored modal.
        /// </summary>
        private ModalViewModel modalViewModel;

        public EditColorQualityTemplateCommand(IColibriLoggerSingleton logger, IWhiteLabelService whiteLabelService, 
            ILibraryUiService libraryUiService, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.whiteLabelService = whiteLabelService;
            this.libraryUiService = libraryUiService;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditColorQualityTemplateColibriCommand;

        public override string DisplayName => whiteLabelService.EditColorQualityTemplate();

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // The sender argument is ignored; only the event args, the captured parameters and the
            // captured token reach the open-and-close call.
            OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerAsync = async (s, e) =>
            {
                await OpenElementEventHandlerColorQuality(e, parameters, cancellationToken).ConfigureAwait(false);
            };
            // Passes the same token used by the handler and no cancel action.
            modalViewModel = await libraryUiService
                .SelectColorQualityTemplateFromModalLibraryAsync(parameters.CurrentViewModel,
                    openElementEventHandlerAsync, cancelAction: null, cancellationToken: cancellationToken).ConfigureAwait(false);

            return new CommandResult(true, string.Empty);
        }


        /// <summary>
        /// Relies on modalViewModel having been set; the field's current value is what gets closed.
        /// </summary>
        private async Task OpenElementEventHandlerColorQuality(ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric, IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            await libraryUiService.OpenElementAndCloseModalAsync(parameters, modalViewModel,
                elementSelectedEventArgsGeneric, cancellationToken).ConfigureAwait(false);
        }
    }
}
