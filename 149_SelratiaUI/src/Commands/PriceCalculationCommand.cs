/*
 * Opens the price calculator as the main content from the main menu. Each run creates a new
 * PriceCalculatorMainViewModel, initializes it, and makes it the current view model of the given
 * provider. Its secondary menu is set after that, and success is returned once these steps finish.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using Selratia.Ui.PriceCalculatorEditor.ViewModels;

namespace Selratia.Ui.Commands
{
    public class PriceCalculationCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
    {
        private readonly IObjectFactory objectFactory;

        public PriceCalculationCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }


        public override ColibriCommandType ColibriCommandType => ColibriCommandType.PriceCalculationColibriCommand;

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
        {
            var mainViewModel = objectFactory.Create<PriceCalculatorMainViewModel>();
            // Init runs before the view model becomes current, so it is already set up when shown.
            mainViewModel.Init();

            await parameters.SetCurrentViewModelAsync(mainViewModel, cancellationToken).ConfigureAwait(false);
            // Set only after the view model is current, with the cog icon, the general
            // secondary-menu module and the localized PriceCalculation title.
            mainViewModel.SetSecondaryMenu("fas fa-cog", SecondaryMenuModuleEnum.SecondaryMenuGeneral, LiteralsResx.PriceCalculation);


            return await Task.FromResult(CommandResult.CreateSuccessCommandResult());
        }
    }
}
