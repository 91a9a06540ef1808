/*
 * Opens a color quality wizard prefilled from the repository's default template. It creates the
 * wizard view model, loads or creates the default template, upgrades it, and builds a color
 * quality from it. It then initializes the wizard with that object, makes the wizard the current
 * view, and finally sets its help secondary menu. Unlike the sibling "New" commands, it bypasses
 * the main controller and has no artificial delay.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Factory;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;

namespace Selratia.Ui.Commands;

public class NewColorQualityCommand(IColibriLoggerSingleton                 logger,
                                    IObjectFactory objectFactory,
                                    IColorQualityFactory                    colorQualityFactory,
                                    IColorQualityRepository      colorQualityRepository,
                                    IWhiteLabelService whiteLabelService) 
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory), IMainMenuCommand
{
    /// <summary>
    /// The caption is supplied by the white-label service rather than taken directly from a
    /// literal.
    /// </summary>
    public override string DisplayName => whiteLabelService.NewColorQuality();

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewColorQualityColibriCommand;

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // The wizard is created through the object factory before any data exists, and stays
        // unused until InitializeAsync.
        ColorQualityWizardMainViewModel colorQualityWizardMainViewModel = objectFactory.Create<ColorQualityWizardMainViewModel>();

        // GetOrCreateDefaultTemplateAsync yields a template in both cases, so the steps below
        // don't need to handle a missing default.
        var template = await colorQualityRepository.GetOrCreateDefaultTemplateAsync(cancellationToken).ConfigureAwait(false);

        // This runs before CreateFromTemplate, so the new color quality is built from the upgraded
        // template.
        template.FixAndUpgrade();

        var colorQuality = colorQualityFactory.CreateFromTemplate(template, null, null, null);

        // Initialization completes before the view model becomes current, so it is never shown
        // uninitialized.
        await colorQualityWizardMainViewModel.InitializeAsync(colorQuality, FolderType.ColorQuality, false, true).ConfigureAwait(false);

        await parameters.SetCurrentViewModelAsync(colorQualityWizardMainViewModel, cancellationToken, 0).ConfigureAwait(false);

        // The secondary menu is set only after the wizard is current, using a help icon and the
        // localized Help caption.
        colorQualityWizardMainViewModel.SetSecondaryMenu("fas fa-info", SecondaryMenuModuleEnum.SecondaryMenuColorQuality, Localization.Abstractions.LiteralsResx.Help);

        // Any failure in the steps above surfaces as an exception, not as a failed result.
        return Domain.Commands.CommandResult.CreateSuccessCommandResult();
    }

}
