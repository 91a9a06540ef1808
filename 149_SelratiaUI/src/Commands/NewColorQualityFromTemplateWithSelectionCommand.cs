/*
 * Main-menu command that lets the user choose a color quality or template from a modal library and
 * starts a new job from it. The selection is shown inside a TemplateSelectionContext. The
 * selection callback loads the chosen element in full and delegates to
 * NewColorQualityFromTemplateCommand with parameters holding the loaded entity. The command's
 * result also carries the selection handler as a delegate.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewColorQualityFromTemplateWithSelectionCommand(
    IColibriLoggerSingleton logger,
    IWhiteLabelService whiteLabelService,
    ILibraryUiService libraryUiService,
    IObjectFactory objectFactory,
    NewColorQualityFromTemplateCommand newColorQualityFromTemplateCommand,
    IDataBrowserBizService dataBrowserBizService)
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory), IMainMenuCommand
{
    /// <summary>
    /// This delegate's signature matches OnColorQualityTemplateSelectedAsync, so the handler can
    /// travel inside the command result.
    /// </summary>
    public delegate Task<ICommandResultBase> OnColorQualityTemplateSelectedDelegate(object sender,
        ElementSelectedEventArgs elementSelectedEventArgs, IMainViewModel mainViewModel, CancellationToken cancellationToken);

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewColorQualityFromTemplateWithSelectionColibriCommand;

    public override string DisplayName => whiteLabelService.NewColorQualityFromTemplate();

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // The context is disposed when the selection call returns or throws.
        using (var _ = new TemplateSelectionContext())
        {
            // The library can offer color qualities or templates. No cancel action is given.
            await libraryUiService.SelectColorQualityOrTemplateFromModalLibraryAsync(parameters.CurrentViewModel,
                async (sender, elementSelectedEventArgs) =>
                {
                    // The arguments are converted with GetNonGenericArgs, and the command's
                    // parameters are passed where the handler expects its main view model.
                    await this.OpenElementOverrideWithCatchAsync(Logger, OnColorQualityTemplateSelectedAsync, sender,
                        elementSelectedEventArgs.GetNonGenericArgs(), parameters, cancellationToken).ConfigureAwait(false);
                }, cancelAction: null,
                cancellationToken: cancellationToken).ConfigureAwait(false);

            // Success here only means the library was shown. The result also exposes the handler
            // so callers can invoke it themselves.
            return new CommandResult<OnColorQualityTemplateSelectedDelegate>(true, string.Empty, OnColorQualityTemplateSelectedAsync);
        }
    }

    private async Task<ICommandResultBase> OnColorQualityTemplateSelectedAsync(object sender,
        ElementSelectedEventArgs elementSelectedEventArgs, IMainViewModel mainViewModel,
        CancellationToken cancellationToken)
    {
        Logger.DebugFormat("OpenElementOverride, sender '{0}'.", sender);
        // Only the first selected element is used. The cast throws InvalidCastException if the
        // arguments are not the generic IPreviewElement form.
        var libraryDataElement = ((ElementSelectedEventArgsGeneric<IPreviewElement>)elementSelectedEventArgs).Elements.FirstOrDefault();
        if (libraryDataElement is null)
        {
            // An empty selection throws instead of returning a failed result.
            throw new InvalidOperationException("Invalid element, only 'ColorQuality' allowed.");
        }

        // The preview element is loaded in full, and anything that is not a ColorQuality,
        // including null, throws with the element's oid.
        if (await dataBrowserBizService.LoadElementAsync(libraryDataElement, cancellationToken).ConfigureAwait(false) is not ColorQuality colorQualityTemplateSelected)
        {
            throw new InvalidOperationException($"Could not load element '{libraryDataElement.Oid}'.");
        }

        // Passing the loaded entity lets the template command skip its repository query and check
        // permission directly.
        var templateElement = new NewColorQualityFromTemplateCommandParameters(colorQualityTemplateSelected, mainViewModel, FolderType.ColorQuality);
        return await newColorQualityFromTemplateCommand.ExecuteAsync(templateElement,
            cancellationToken);
    }
}
