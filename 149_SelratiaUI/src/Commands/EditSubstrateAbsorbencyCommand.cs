/*
 * Main-menu command that lets the user pick a substrate from a modal library and then opens its
 * absorbency view. OnExecuteAsync shows the selection modal over the current view model. When an
 * element is selected, the handler runs the injected OpenSubstrateAbsorbencyCommand with three
 * arguments: the first selected element, the root view model cast to
 * IModalStackProviderAndMainViewModel, and FolderType.Backing. A cancellation inside that inner
 * command is logged at debug level and swallowed.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class EditSubstrateAbsorbencyCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly ILibraryUiService libraryUiService;
    private readonly OpenSubstrateAbsorbencyCommand openSubstrateAbsorbencyCommand;

    public EditSubstrateAbsorbencyCommand(IColibriLoggerSingleton logger, OpenSubstrateAbsorbencyCommand openSubstrateAbsorbencyCommand,
        ILibraryUiService libraryUiService,
        IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.openSubstrateAbsorbencyCommand = openSubstrateAbsorbencyCommand;
        this.libraryUiService = libraryUiService;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditSubstrateAbsorbencyColibriCommand;

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel? parameters, CancellationToken cancellationToken)
    {
        // The selection handler is a callback, so the absorbency command runs when the user picks
        // an element.
        await libraryUiService
            .SelectSubstrateFromModalLibraryAsync(
                parameters!.CurrentViewModel, 
                (_,  e) => OpenElementEventHandler(e, parameters.CurrentViewModel.Root as IModalStackProviderAndMainViewModel, cancellationToken),
                cancelAction: null, cancellationToken: cancellationToken)
            .ConfigureAwait(false);

        return new CommandResult(true, string.Empty);
    }

    private async Task OpenElementEventHandler(ElementSelectedEventArgs elementSelectedEventArgs, IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken)
    {
        try
        {
            // FirstOrDefault takes only the first selected element. If nothing is selected, it
            // passes the element type's default value.
            await openSubstrateAbsorbencyCommand.ExecuteAsync(new OpenPreviewElementCommandParameters(elementSelectedEventArgs.Elements.FirstOrDefault(), mainViewModel, FolderType.Backing), cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException e)
        {
            Logger.Debug(e);
        }
    }
}
