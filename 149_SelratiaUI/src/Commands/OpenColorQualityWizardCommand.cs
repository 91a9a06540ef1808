/*
 * Opens the color quality wizard for an entity. The command takes the general open-entity
 * parameters and insists they are the wizard-specific type. It then creates a wizard view model,
 * initializes it from those values and attaches a help secondary menu. Finally it hands the view
 * model to the main view model as the current view, along with a loading-update delay read from
 * configuration. The current user's claims decide whether the command is available, and the
 * white-label service supplies its label.
 */
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenColorQualityWizardCommand : BaseCommandAsyncWithBaseResult<IOpenEntityCommandParameters>,
        IOpenEntityCommand
    {
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IObjectFactory objectFactory;
        private readonly IConfigurationManager configurationManager;

        public OpenColorQualityWizardCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory,
            IWhiteLabelService whiteLabelService,
            IConfigurationManager configurationManager)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
            this.whiteLabelService = whiteLabelService;
            this.configurationManager = configurationManager;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get
            {
                return ColibriCommandType.OpenColorQualityWizardColibriCommand;
            }
        }

        /// <summary>
        /// A claims principal provider is resolved on every read, so the result follows whoever is
        /// signed in. The command is enabled when HasOneOfColibriPermissions accepts the principal
        /// for the color quality view permission or the new-from-brand-item permission.
        /// </summary>
        public override bool IsEnabled => objectFactory.Create<IColibriClaimsPrincipalProvider>().ClaimsPrincipal.HasOneOfColibriPermissions(
           Permission.ColorQualityViewUse,
           Permission.NewColorQualityFromBrandItem);

        public override string DisplayName => whiteLabelService.OpenColorQuality();

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IOpenEntityCommandParameters parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // Any other IOpenEntityCommandParameters implementation raises an exception instead of
            // returning a failed result, because only this type carries the step and the two flags
            // the wizard needs.
            if (parameters is not ColorQualityWizardOpenFileCommandParameters colorQualityWizardOpenFileCommandParameters)
            {
                throw new System.InvalidOperationException(
                    "Parameters are not of type ColorQualityWizardOpenFileCommandParameters.");
            }

            var viewModel = objectFactory.Create<ColorQualityWizardMainViewModel>();

            var colorQuality = colorQualityWizardOpenFileCommandParameters.Element;
            // FolderType is read through the interface, but it comes from the same object as the
            // casted values.
            var folderType = parameters.FolderType;
            var colorQualityWizardStep = colorQualityWizardOpenFileCommandParameters.ColorQualityWizardStep;
            var validateAllSteps = colorQualityWizardOpenFileCommandParameters.ValidateAllSteps;
            bool createdFromScratch = colorQualityWizardOpenFileCommandParameters.CreatedFromScratch;

            // The view model is fully initialized before it becomes the current view, so the main
            // view model never receives it half set up.
            await viewModel.InitializeAsync(colorQuality, folderType, validateAllSteps, createdFromScratch, colorQualityWizardStep).ConfigureAwait(false);

            viewModel.SetSecondaryMenu("fas fa-info", SecondaryMenuModuleEnum.SecondaryMenuColorQuality,
                LiteralsResx.Help);

            // The delay is looked up under the wizard's own configuration key and passed along
            // with the navigation call.
            var loadingUpdateDelay = configurationManager.GetLoadingUpdateDelay(LoadingUpdateDelayConfigurationExtensions.OpenColorQualityWizardKey);
            await parameters.MainViewModel.SetCurrentViewModelAsync(viewModel, cancellationToken, loadingUpdateDelay).ConfigureAwait(false);
            return CommandResult.CreateSuccessCommandResult();
        }
    }
}
