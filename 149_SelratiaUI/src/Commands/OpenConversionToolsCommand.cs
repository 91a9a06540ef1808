/*
 * Opens the conversion tools screen from the main menu. A ConversionViewModel is resolved and set
 * as the current view, then initialized and given a general secondary menu. The conversion
 * initialize helper decides whether the command is offered.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ConversionTools.Parent.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class OpenConversionToolsCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
    {
        private readonly IConversionInitializeHelper conversionInitializeHelper;
        private readonly IObjectFactory objectFactory;

        public OpenConversionToolsCommand(
            IColibriLoggerSingleton logger,
            IConversionInitializeHelper conversionInitializeHelper,
            IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.conversionInitializeHelper = conversionInitializeHelper;
            this.objectFactory = objectFactory;
        }

        public override ColibriCommandType ColibriCommandType
        {
            get
            {
                return ColibriCommandType.OpenConversionToolsColibriCommand;
            }
        }

        /// <summary>
        /// This is evaluated on every read and is true only while the helper reports
        /// AtLeastOneEntryAllowed.
        /// </summary>
        public override bool IsEnabled => conversionInitializeHelper.AtLeastOneEntryAllowed;

        protected override async Task<ICommandResultBase> OnExecuteAsync(
            IModalStackProviderAndMainViewModel parameters,
            System.Threading.CancellationToken cancellationToken)
        {
            var viewModel = objectFactory.Create<ConversionViewModel>();
            // Here the view model becomes current before Init runs, which is the reverse of the
            // color quality wizard, where initialization happens first. Keep this order when
            // editing, because both Init and the secondary menu setup then act on a view model
            // that is already current.
            await parameters.SetCurrentViewModelAsync(viewModel, cancellationToken).ConfigureAwait(false);
            viewModel.Init();

            viewModel.SetSecondaryMenu("fas fa-exchange-alt", SecondaryMenuModuleEnum.SecondaryMenuGeneral,
                LiteralsResx.ConversionTools);
            return CommandResult.CreateSuccessCommandResult();
        }
    }
}
