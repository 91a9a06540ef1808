/*
 * Opens the colorant set editor. It awaits the host view model's artificial loading delay, calls
 * the main controller's ToEditColorantSet and returns success with an empty message. DisplayName
 * is overridden so that the command type's own display name is passed through the white-label
 * service.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditColorantSetCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IEditColorantSetCommand
    {
        private readonly IMainControllerPoco mainController;
        /// <summary>
        /// Used only by DisplayName, to adapt the command type's label through Whiten.
        /// </summary>
        private readonly IWhiteLabelService whiteLabelService;

        public EditColorantSetCommand(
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

        public override ColibriCommandType ColibriCommandType
        {
            get { return ColibriCommandType.EditColorantSetColibriCommand; }
        }

        public override string DisplayName
        {
            // Starts from the command type's display name rather than a resource literal, and
            // whitens it on every read.
            get { return whiteLabelService.Whiten(ColibriCommandType.DisplayName); }
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            // The controller call below runs only after this delay completes; a fault here skips
            // navigation.
            await parameters.StartArtificialDelayForLoadingAnimation();

            mainController.ToEditColorantSet();

            // The success result does not depend on what ToEditColorantSet did.
            return new CommandResult(true, string.Empty);
        }
    }
}
