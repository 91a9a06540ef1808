/*
 * Main-menu command that lets the user pick recipes from the library and starts a quick color
 * quality job from the default template. Execution opens the recipe selection and returns success
 * at once. The real work happens in the selection callback, which forwards the chosen elements to
 * QuickColorQualityJobFromDefaultTemplateCommand.
 */
using System;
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

/// <summary>
/// Its parameter type supplies both the current view model, which hosts the selection, and the main
/// view model passed on to the quick job.
/// </summary>
public class NewColorQualityFromRecipeWithSelectionCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
{
    private readonly QuickColorQualityJobFromDefaultTemplateCommand quickColorQualityJobFromDefaultTemplateCommand;
        
    private readonly IWhiteLabelService whiteLabelService;

    private readonly ILibraryUiService libraryUiService;
    
    public NewColorQualityFromRecipeWithSelectionCommand(IColibriLoggerSingleton logger, QuickColorQualityJobFromDefaultTemplateCommand quickColorQualityJobFromDefaultTemplateCommand, IWhiteLabelService whiteLabelService, ILibraryUiService libraryUiService, IObjectFactory objectFactory) : base(logger, objectFactory)
    {
        this.quickColorQualityJobFromDefaultTemplateCommand = quickColorQualityJobFromDefaultTemplateCommand;
        this.whiteLabelService = whiteLabelService;
        this.libraryUiService = libraryUiService;
    }

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewColorQualityFromRecipeWithSelectionColibriCommand;

    /// <summary>
    /// The menu label comes from the white-label service rather than a fixed resource.
    /// </summary>
    public override string DisplayName => whiteLabelService.NewColorQualityFromRecipe();

    protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // No cancel action is given, so dismissing the selection runs no extra code.
        await libraryUiService.SelectRecipeAsync(parameters.CurrentViewModel,
            async (sender, elementSelectedEventArgs) =>
            {
                // The selection is handled through OpenElementOverrideWithCatchAsync with the
                // command's Logger. The arguments are converted with GetNonGenericArgs before
                // OnRecipesSelectedAsync receives them.
                await this.OpenElementOverrideWithCatchAsync(Logger, OnRecipesSelectedAsync, sender,
                    elementSelectedEventArgs.GetNonGenericArgs(), parameters, cancellationToken).ConfigureAwait(false);
            }, cancelAction: null,
            cancellationToken: cancellationToken).ConfigureAwait(false);

        // This result only reports that the selection was shown. It says nothing about whether a
        // job was created.
        return new CommandResult(true, string.Empty);
    }

    private async Task<ICommandResultBase> OnRecipesSelectedAsync(object sender, ElementSelectedEventArgs elementSelectedEventArgs, IModalStackProviderAndMainViewModel mainViewModel, CancellationToken cancellationToken)
    {
        // The cast to ElementSelectedEventArgsGeneric<IPreviewElement> throws InvalidCastException
        // if the arguments have a different runtime type. All selected elements go to the quick
        // job command together with its own Identifier.
        return await quickColorQualityJobFromDefaultTemplateCommand.ExecuteAsync(new ContextMenuCommandParameters(((ElementSelectedEventArgsGeneric<IPreviewElement>)elementSelectedEventArgs).Elements, mainViewModel, FolderType.ColorQuality, quickColorQualityJobFromDefaultTemplateCommand.Identifier), cancellationToken).ConfigureAwait(false);
    }
}
