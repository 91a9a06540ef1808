/*
 * Shows an additional-information HTML page inside a large modal dialog, and only when
 * configuration allows it. The enabled state reads the DisplayAdditionalInformation setting each
 * time it is queried. Execution wraps a synchronous step that builds an inline-frame view model
 * for a fixed page path and pushes it onto the provider's modal stack.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Main.ViewModels;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenAdditionalInformationCommandFromLoginCommand : BaseCommandAsyncWithBaseResult<IModalStackProvider>
    {
        private readonly IConfigurationManager configurationManager;

        /// <summary>
        /// Fixed path of the page that the inline frame loads; it does not come from configuration.
        /// </summary>
        private const string FileUrl = "/ramphastos/File/Colibri.Ui/Colibri.Ui/AdditionalInformation/AdditionalInformation.html";
        
        public OpenAdditionalInformationCommandFromLoginCommand(IColibriLoggerSingleton logger, IConfigurationManager configurationManager, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.configurationManager = configurationManager;
        }

        public override ColibriCommandType ColibriCommandType=> ColibriCommandType.OpenAdditionalInformationCommand;

        public override string DisplayName => ColibriCommandType.DisplayName;

        /// <summary>
        /// Enabled only when the base check passes and the setting parses as true.
        /// </summary>
        public override bool IsEnabled => base.IsEnabled && DisplayAdditionalInformation();

        private bool DisplayAdditionalInformation()
        {
            // bool.TryParse ignores case and surrounding white space, so "True" or " true "
            // enables the command; a missing setting, "1" or "yes" fails to parse and yields
            // false.
            return bool.TryParse(configurationManager.GetSetting("DisplayAdditionalInformation"), out var display) && display;
        }


        protected override Task<ICommandResultBase> OnExecuteAsync(IModalStackProvider modalStackProvider, CancellationToken cancellationToken)
        {
            // The work is synchronous, so its result is wrapped in an already completed task.
            return Task.FromResult((ICommandResultBase)OnExecute(modalStackProvider));
        }
        

        private static CommandResult OnExecute(IModalStackProvider? modalStackProvider)
        {
            if (modalStackProvider is null)
            {
                // With no provider there is no modal stack to push onto, so a failed result is
                // returned instead of throwing.
                return new(false, LiteralsResx.EMPTY);
            }

            var vm = new InlineFrameViewModel(FileUrl)
            {
                Title = LiteralsResx.AdditionalInformation,
            };

            // The dialog title and the view model title use the same localized text.
            modalStackProvider.ModalStackViewModel.PushModalDialog(LiteralsResx.AdditionalInformation,
                                                                  vm,
                                                                  LiteralsResx.CLOSE,
                                                                  string.Empty,
                                                                  action: () => true,
                                                                  cancelAction: () => true,
                                                                  ModalDialogSize.Large);


            return CommandResult.CreateSuccessCommandResult();
        }
    }
}
