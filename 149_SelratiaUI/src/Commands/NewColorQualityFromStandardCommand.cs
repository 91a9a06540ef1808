/*
 * Main-menu command that lets the user pick samples from a modal library and starts a quick color
 * quality job from the default template. Execution opens the sample picker and returns success.
 * The selection callback forwards the chosen preview elements to
 * QuickColorQualityJobFromDefaultTemplateCommand.
 */
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;

namespace Selratia.Ui.Commands;

public class NewColorQualityFromStandardCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly QuickColorQualityJobFromDefaultTemplateCommand quickColorQualityJobFromDefaultTemplateCommand;
        
    private readonly IWhiteLabelService whiteLabelService;

    private readonly ILibraryUiService libraryUiService;
    
    public NewColorQualityFromStandardCommand(IColibriLoggerSingleton logger, QuickColorQualityJobFromDefaultTemplateCommand quickColorQualityJobFromDefaultTemplateCommand, IWhiteLabelService whiteLabelService, ILibraryUiService libraryUiService, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.quickColorQualityJobFromDefaultTemplateCommand = quickColorQualityJobFromDefaultTemplateCommand;
        this.whiteLabelService = whiteLabelService;
        this.libraryUiService = libraryUiService;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewColorQualityFromStandardColibriCommand;

    /// <summary>
    /// The label comes from the white-label service's sample wording, even though the class name
    /// says standard.
    /// </summary>
    public override string DisplayName => whiteLabelService.NewColorQualityFromSample();

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // The sample picker is opened for the current view model. No cancel action is given, so
        // closing it runs no code here.
        await libraryUiService.SelectSampleForQuickJobFromModalLibraryAsync(parameters.CurrentViewModel,
            async (sender, elementSelectedEventArgs) =>
            {
                // The arguments are passed on unchanged, without the GetNonGenericArgs conversion
                // that the recipe command uses, then go through the catch wrapper with Logger.
                await this.OpenElementOverrideWithCatchAsync(Logger, OnSamplesSelectedAsync, sender,
                    elementSelectedEventArgs, parameters, cancellationToken).ConfigureAwait(false);
            }, cancelAction: null,
            cancellationToken: cancellationToken).ConfigureAwait(false);

        // Returned right after the picker call, whatever the user selects later.
        return new CommandResult(true, string.Empty);
    }

    private async Task<ICommandResultBase> OnSamplesSelectedAsync(object sender, ElementSelectedEventArgs elementSelectedEventArgs, IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken)
    {
        // The cast throws InvalidCastException if the arguments are not
        // ElementSelectedEventArgsGeneric<IPreviewElement>. Every selected element goes to the
        // quick job command in the color quality folder.
        return await quickColorQualityJobFromDefaultTemplateCommand.ExecuteAsync(new ContextMenuCommandParameters(((ElementSelectedEventArgsGeneric<IPreviewElement>)elementSelectedEventArgs).Elements, mainViewModel, FolderType.ColorQuality, quickColorQualityJobFromDefaultTemplateCommand.Identifier), cancellationToken).ConfigureAwait(false);
    }
}
