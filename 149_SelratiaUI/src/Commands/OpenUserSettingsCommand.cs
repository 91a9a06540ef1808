/*
 * Opens the user settings screen. It builds a UserSettingsViewModel through the object factory and
 * initializes it. It then hands the view model to the modal stack and main view model as the
 * current view, and finally sets its secondary menu to the general section. The command is enabled
 * only while the settings UI service reports at least one allowed setting.
 */
using Selratia.Domain;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using Selratia.Ui.Settings.UserSettings.Parent.Services;
using Selratia.Ui.Settings.UserSettings.Parent.ViewModels;
using System.Threading;
using System.Threading.Tasks;
using static Selratia.Localization.Abstractions.LiteralsResx;
    
namespace Selratia.Ui.Commands
{
    public class OpenUserSettingsCommand : 
        BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        private readonly UserSettingsUiService userSettingsUiService;
        private readonly IObjectFactory objectFactory;

        public OpenUserSettingsCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory, UserSettingsUiService userSettingsUiService)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;           
            this.userSettingsUiService = userSettingsUiService;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.UserSettingsColibriCommand;

        public override bool IsEnabled => userSettingsUiService.AtLeastOneAllowed;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Initialize runs before the view model is handed over, so it is already set up when
            // it becomes the current view.
            UserSettingsViewModel vm = objectFactory.Create<UserSettingsViewModel>();
            vm.Initialize();

            await parameters.SetCurrentViewModelAsync(vm, cancellationToken,0).ConfigureAwait(false);

            // The secondary menu is set only after the view model has been made current, using the
            // general module and the UserSettings literal.
            vm.SetSecondaryMenu("fas fa-exchange-alt", SecondaryMenuModuleEnum.SecondaryMenuGeneral, UserSettings);

            return CommandResult.CreateSuccessCommandResult();
        }
    }
}
