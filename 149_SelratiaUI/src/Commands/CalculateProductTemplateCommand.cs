/*
 * A main-menu command that shows a modal library for choosing a product template. Execution passes
 * a selection handler to ILibraryUiService.SelectProductTemplateFromModalLibraryAsync and stores
 * the returned modal view model in a field. When an element is later selected, the handler opens
 * it through OpenElementAndCloseModalAsync, handing over that stored modal, inside a
 * ProductTemplateCalculationOnlyContext. The command reports success as soon as the library call
 * returns, whether or not anything was picked. The field is the only state shared between the
 * execution and the handler.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal.ViewModels;

namespace Selratia.Ui.Commands;

public class CalculateProductTemplateCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly ILibraryUiService libraryUiService;
    /// <summary>
    /// Written by OnExecuteAsync and read by the selection handler. The handler reads it when it
    /// fires, so it sees whatever was assigned most recently. A selection raised before the
    /// assignment finishes would see the previous value.
    /// </summary>
    private ModalViewModel modalViewModel;

    public CalculateProductTemplateCommand(IColibriLoggerSingleton logger,
                                           ILibraryUiService libraryUiService,
                                           IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.libraryUiService = libraryUiService;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenProductTemplateCalculationColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
                                                                     CancellationToken cancellationToken)
    {
        // The lambda captures the parameters and token of this execution and forwards the
        // selection event's arguments. The sender is discarded. The null argument is passed
        // through to the library service unchanged.
        modalViewModel = await libraryUiService.SelectProductTemplateFromModalLibraryAsync(parameters.CurrentViewModel,
                                                                                           new
                                                                                               OpenElementEventHandlerGenericAsync<IPreviewElement>(
                                                                                               async (_, e) =>
                                                                                               {
                                                                                                   await
                                                                                                       OpenElementEventHandlerProductTemplate(
                                                                                                           e, parameters, cancellationToken)
                                                                                                          .ConfigureAwait(false);
                                                                                               }),
                                                                                           null,
                                                                                           cancellationToken).ConfigureAwait(false);

        // Success here only means the library was shown. The open, and any failure in it, happens
        // later in the handler.
        return new CommandResult(true, string.Empty);
    }

    private async Task OpenElementEventHandlerProductTemplate(ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric,
                                                              IModalStackProviderAndMainViewModel parameters,
                                                              CancellationToken cancellationToken)
    {
        // The context object exists only while the open call runs. The using block disposes it
        // afterwards, even if the open throws.
        using (new ProductTemplateCalculationOnlyContext())
        {
            // Gets the modal from the field rather than as an argument, so the modal closed is the
            // one stored by the latest execution.
            await libraryUiService.OpenElementAndCloseModalAsync(parameters, modalViewModel,
                                                                 elementSelectedEventArgsGeneric, cancellationToken).ConfigureAwait(false);
        }
    }
}
