/*
 * Exposes the additional-information dialog as a main menu command. It passes its enabled state,
 * its command type and its execution on to the injected login variant, so both entry points behave
 * alike. It holds no state of its own beyond that inner command.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenAdditionalInformationCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        private readonly OpenAdditionalInformationCommandFromLoginCommand openAdditionalInformationCommandFromLoginCommand;

        public OpenAdditionalInformationCommand(IColibriLoggerSingleton logger, OpenAdditionalInformationCommandFromLoginCommand openAdditionalInformationCommandFromLoginCommand, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.openAdditionalInformationCommandFromLoginCommand = openAdditionalInformationCommandFromLoginCommand;
        }

        /// <summary>
        /// Replaces the base enabled check with the inner command's check, which combines that
        /// command's own base check with the configuration setting.
        /// </summary>
        public override bool IsEnabled => openAdditionalInformationCommandFromLoginCommand.IsEnabled;

        public override ColibriCommandType ColibriCommandType => openAdditionalInformationCommandFromLoginCommand.ColibriCommandType;


        protected override Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // The main view model parameters are handed on as the inner command's modal stack
            // provider. The inner command's result is returned unchanged.
            return openAdditionalInformationCommandFromLoginCommand.ExecuteAsync(parameters, cancellationToken);
        }
    }
}
