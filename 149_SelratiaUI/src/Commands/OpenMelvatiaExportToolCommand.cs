using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    /// <summary>
    /// Opens the Melvatia export tool through the main controller after the loading animation delay
    /// on the main view model. Whether the command is enabled depends on the signed-in user's
    /// permissions, and a successful result comes from CommandResult.CreateSuccessCommandResult.
    /// </summary>
    public class OpenMelvatiaExportToolCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IOpenMelvatiaExportToolCommand
    {
        private readonly IMainControllerPoco mainController;
        private readonly IObjectFactory objectFactory;

        public OpenMelvatiaExportToolCommand(
            IColibriLoggerSingleton logger,
            IMainControllerPoco mainController,
            IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get
            {
                return ColibriCommandType.OpenMelvatiaExportToolColibriCommand;
            }
        }

        /// <summary>
        /// IUserState is resolved on every read, so the answer follows the current user. The
        /// command is enabled when HasOneOfColibriPermissions accepts that user's Principal for
        /// Permissions.
        /// </summary>
        public override bool IsEnabled => objectFactory.Create<IUserState>().Principal.HasOneOfColibriPermissions(Permissions);

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            // Resuming on the captured context keeps ToMelvatiaExport on the context that ran the
            // command, and it runs only after the delay completes.
            await parameters.StartArtificialDelayForLoadingAnimation(500).ConfigureAwait(true);
            mainController.ToMelvatiaExport();
            return CommandResult.CreateSuccessCommandResult();
        }
    }
}
