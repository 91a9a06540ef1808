/*
 * Main-menu command that shows the custom property editor. Each execution asks the injected window
 * model to create an editor view model, sets it as the current view model of the passed provider,
 * and then reports success.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.CustomPropertyEditor.App;
using Selratia.Ui.CustomPropertyEditor.ViewModels;
using Selratia.Ui.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class EditCustomPropertiesCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>,
        IMainMenuCommand
    {
        /// <summary>
        /// The injected window model, used here only to create the editor view model.
        /// </summary>
        private readonly CustomPropertyEditorWindowModel customPropertyEditorWindowModel;

        public EditCustomPropertiesCommand(IColibriLoggerSingleton logger, CustomPropertyEditorWindowModel customPropertyEditorWindowModel,
            IObjectFactory objectFactory) : base(logger, objectFactory)
        {
            this.customPropertyEditorWindowModel = customPropertyEditorWindowModel;
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.EditCustomPropertiesColibriCommand;

        /// <summary>
        /// Called once per execution from OnExecuteAsync, so every run goes through the window
        /// model's create method.
        /// </summary>
        private CustomPropertyEditorBaseViewModel Create()
        {
            return customPropertyEditorWindowModel.CreateCustomPropertyEditorBaseViewModel();
        }

        protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters,
            CancellationToken cancellationToken)
        {
            // Create() runs before the await, synchronously on the calling thread; the token is
            // forwarded only to the view switch.
            await parameters.SetCurrentViewModelAsync(Create(), cancellationToken).ConfigureAwait(false);
            return new CommandResult(true, string.Empty);
        }
    }
}
