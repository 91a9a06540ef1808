/*
 * Opens the new library screen from the main menu by asking the object factory for a
 * NewLibraryViewModel and making it current on the parameters object. The command is enabled only
 * while the current user's principal holds at least one of its permissions. No initialisation call
 * is made here before the view model is shown.
 */
namespace Selratia.Ui.Commands
{
    using System.Threading;
    using System.Threading.Tasks;
    using Selratia.Auth.Infrastructure.Extensions;
    using Selratia.Domain.Commands;
    using Selratia.Domain.Constants;
    using Selratia.Domain.Interfaces.Biz.AppState;
    using Selratia.Domain.Interfaces.Services;
    using Selratia.Framework.DependencyInjection;
    using Selratia.Ui.Interfaces;
    using Selratia.Ui.Library.ViewModels;

    public class OpenNewLibraryCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        /// <summary>
        /// Serves both execution (view model creation) and IsEnabled (user state lookup).
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public OpenNewLibraryCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenNewLibraryColibriCommand;

        /// <summary>
        /// Evaluated on every read: the user state is fetched from the factory and its principal is
        /// checked against the command's Permissions.
        /// </summary>
        public override bool IsEnabled => this.objectFactory.Create<IUserState>().Principal.HasOneOfColibriPermissions(this.Permissions);

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // The view model is requested on every execution, not cached.
            var vm = this.objectFactory.Create<NewLibraryViewModel>();

            // ConfigureAwait(false); only the success result is built after this await.
            await parameters.SetCurrentViewModelAsync(vm, cancellationToken).ConfigureAwait(false);

            return CommandResult.CreateSuccessCommandResult();
        }
    }
}
