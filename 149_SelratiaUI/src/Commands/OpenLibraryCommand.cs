/*
 * Opens the library from the main menu. It builds a LibraryViewModel, initialises it and sets its
 * module and folder types to all modules, then makes it current on the main view model and finally
 * sets its secondary menu to search. The command is enabled only while the current user holds at
 * least one of its permissions.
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
    using Selratia.Localization.Abstractions;
    using Selratia.Ui.Interfaces;
    using Selratia.Ui.Library.ViewModels;
    using Selratia.Ui.Main;

    public class OpenLibraryCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        /// <summary>
        /// Used both to create the view model and, on every read of IsEnabled, to obtain the user
        /// state.
        /// </summary>
        private readonly IObjectFactory objectFactory;

        public OpenLibraryCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.OpenLibraryColibriCommand;

        /// <summary>
        /// Recomputed on each read: a user state is requested from the factory and its principal is
        /// checked against the command's Permissions, so permission changes take effect on the next
        /// read.
        /// </summary>
        public override bool IsEnabled => this.objectFactory.Create<IUserState>().Principal.HasOneOfColibriPermissions(this.Permissions);

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // A view model is requested on every execution, so no library state is cached here.
            var vm = this.objectFactory.Create<LibraryViewModel>();

            // Initialisation and the module and folder setup both finish before the view model is
            // shown, so it is never displayed half-configured.
            await vm.InitAsync(false, cancellationToken).ConfigureAwait(false);
            await vm.SetColibriModuleAndFolderTypesAsync(ColibriModule.AllModules).ConfigureAwait(true);

            // Unlike the other commands that call it, this call passes 5000 as an extra argument.
            await parameters.SetCurrentViewModelAsync(vm, cancellationToken, 5000).ConfigureAwait(false);

            // Set only after the view model has become current, using an icon class string, the
            // general secondary-menu module and the localized SEARCH text.
            vm.SetSecondaryMenu(
                "fas fa-search",
                SecondaryMenuModuleEnum.SecondaryMenuGeneral,
                LiteralsResx.SEARCH);

            return CommandResult.CreateSuccessCommandResult();
        }
    }
}
