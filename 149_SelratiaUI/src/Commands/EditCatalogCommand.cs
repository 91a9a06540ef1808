/*
 * Opens the catalog editor. It awaits the host view model's artificial loading delay, then calls
 * the main controller to navigate, and returns success with an empty message. Its display name is
 * the EDIT_CATALOGS resource literal passed through the white-label service, overriding the base
 * name.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditCatalogCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IEditCatalogCommand
    {
        private readonly IMainControllerPoco mainController;
        /// <summary>
        /// Used only by DisplayName to adapt the label text through Whiten.
        /// </summary>
        private readonly IWhiteLabelService whiteLabelService;

        public EditCatalogCommand(
            IColibriLoggerSingleton logger,
            IMainControllerPoco mainController,
            IWhiteLabelService whiteLabelService,
                       IObjectFactory objectFactory
        )
            : base(logger, objectFactory)
        {
            this.mainController = mainController;
            this.whiteLabelService = whiteLabelService;
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // Navigation waits for this delay; if the task faults, the controller is never called.
            await parameters.StartArtificialDelayForLoadingAnimation();

            mainController.ToEditCatalog();

            return new CommandResult(true, string.Empty);
        }
        public override string DisplayName
        {

            get
            {
                // Evaluated on every read, so the literal goes through Whiten each time rather
                // than being cached.
                return whiteLabelService.Whiten(LiteralsResx.EDIT_CATALOGS);
            }
        }


        public override ColibriCommandType ColibriCommandType
        {
            get { return ColibriCommandType.EditCatalogColibriCommand; }
        }
    }
}
