/*
 * Opens a new color match template. The menu caption comes from the white-label service applied to
 * the localized literal. Execution awaits a loading-animation delay of 500, then asks the main
 * controller to navigate, and always reports success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Localization.Abstractions;

namespace Selratia.Ui.Commands;

public class NewColorMatchTemplateCommand(IColibriLoggerSingleton                           logger,
                                          IMainControllerPoco                               mainController,
                                          IWhiteLabelService                                whiteLabelService,
                                          IObjectFactory objectFactory)
    : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>(logger, objectFactory), INewColorMatchTemplateCommand
{

    #region IMainMenuCommand Members

    public override ColibriCommandType ColibriCommandType => ColibriCommandType.NewColorMatchTemplateColibriCommand;

    /// <summary>
    /// Computed on every read, so the caption reflects whatever the white-label service returns at
    /// that moment rather than a fixed string.
    /// </summary>
    public override string DisplayName =>
        whiteLabelService.Whiten(LiteralsResx.NewColormatchTemplate);

    protected override async Task<Domain.Commands.ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
    {
        // This resumes on the captured context, so the controller call runs on the caller's
        // context.
        await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);

        // Navigation follows the completed delay.
        mainController.ToNewCMTemplate();

        // Always success; nothing returned by the controller is inspected.
        return new CommandResult(true, string.Empty);
    }

    #endregion
}
