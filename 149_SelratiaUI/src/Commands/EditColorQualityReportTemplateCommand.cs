/*
 * Lets the user pick a color quality report template from the library in a modal and open it.
 * Execution wraps an async handler around the current parameters and token, then asks the library
 * UI service to show the report template selection modal over the current view model. It keeps the
 * returned modal view model in a field and returns success straight away. On selection, the
 * handler passes that field together with the chosen element to OpenElementAndCloseModalAsync.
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
    public class EditColorQualityReportTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
    {
        private readonly IWhiteLabelService whiteLabelService;
        private readonly ILibraryUiService libraryUiService;
        /// <summary>
        /// Shared between OnExecuteAsync, which assigns it from the library call, and the selection
        /// handler, which reads it. It is null before the first assignment and is overwritten by
        /// every execution.
        /// </summary>
        private ModalViewModel modalViewModel;

        public EditColorQualityReportTemplateCommand(IColibriLoggerSingleton logger, IWhiteLabelService whiteLabelService, 
            ILibraryUiService libraryUiService, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.whiteLabelService = whiteLabelService;
            this.libraryUiService = libraryUiService;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditColorQualityReportTemplateColibriCommand;

        public override string DisplayName => whiteLabelService.EditColorQualityReportTemplate();

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // Captures parameters and cancellationToken from this call. The handler's name says
            // color quality, but here it serves the report template picker.
            OpenElementEventHandlerGenericAsync<IPreviewElement> openElementEventHandlerAsync = async (s, e) =>
            {
                await OpenElementEventHandlerColorQuality(e, parameters, cancellationToken).ConfigureAwait(false);
            };
            // The success result does not mean a template was opened; it only reflects that the
            // modal call returned.
            modalViewModel = await libraryUiService
                .SelectColorQualityReportTemplateFromModalLibraryAsync(parameters.CurrentViewModel,
                    openElementEventHandlerAsync, cancelAction: null, cancellationToken: cancellationToken).ConfigureAwait(false);

            return new CommandResult(true, string.Empty);
        }


        /// <summary>
        /// Uses whatever modal is stored in the field when the selection event fires.
        /// </summary>
        private async Task OpenElementEventHandlerColorQuality(ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric, IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            await libraryUiService.OpenElementAndCloseModalAsync(parameters, modalViewModel,
                elementSelectedEventArgsGeneric, cancellationToken).ConfigureAwait(false);
        }
    }
}
