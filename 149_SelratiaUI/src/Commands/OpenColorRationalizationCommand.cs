/*
 * Opens the color rationalization screen from the main menu. A view model is resolved from the
 * object factory and made the main view model's current view. The menu label is the localized
 * ColorRationalization literal, passed through the white-label service.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ColorRationalization.ViewModels;
using Selratia.Ui.Interfaces;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenColorRationalizationCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
    {
        private readonly IObjectFactory objectFactory;
        private readonly IWhiteLabelService whiteLabelService;

        public OpenColorRationalizationCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory,
            IWhiteLabelService whiteLabelService)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
            this.whiteLabelService = whiteLabelService;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get
            {
                return ColibriCommandType.OpenColorRationalizationCommand;
            }
        }

        /// <summary>
        /// The label is computed on every read, so the white-label service can change the shown
        /// name without the command caching it.
        /// </summary>
        public override string DisplayName => whiteLabelService.Whiten(LiteralsResx.ColorRationalization);

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            var viewModel = objectFactory.Create<ColorRationalizationViewModel>();
            // The result is returned only after navigation has finished. If
            // SetCurrentViewModelAsync throws, the exception propagates and no result is built.
            await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);
            return new CommandResult(true, string.Empty);
        }
    }
}
