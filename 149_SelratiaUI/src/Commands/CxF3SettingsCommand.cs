/*
 * Creates a CxF3 settings view model through the object factory, initializes it synchronously and
 * returns it inside a successful result. No asynchronous work happens, so the result is wrapped in
 * an already completed task.
 */
using System.Threading;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Settings.DatabaseSettings.ViewModels;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
    public class CxF3SettingsCommand : BaseCommandAsync<CxF3SettingsBaseViewModel>
    {
        private readonly IObjectFactory objectFactory;

        public CxF3SettingsCommand(
            IColibriLoggerSingleton logger,
            IObjectFactory objectFactory)
            : base(logger, objectFactory)
        {
            this.objectFactory = objectFactory;
        }


        protected override Task<ICommandResult<CxF3SettingsBaseViewModel>> OnExecuteAsync(CancellationToken cancellationToken)
        {
            var cxF3ViewModel = objectFactory.Create<CxF3SettingsBaseViewModel>();
            cxF3ViewModel.Init();

            // The cast to the interface is needed because Task.FromResult infers its type from the
            // argument, and Task<T> is not covariant.
            return Task.FromResult((ICommandResult<CxF3SettingsBaseViewModel>)new CommandResult<CxF3SettingsBaseViewModel>(true, "", cxF3ViewModel));
        }

        public override ColibriCommandType ColibriCommandType => ColibriCommandType.CxF3SettingsColibriCommand;
    }
}
