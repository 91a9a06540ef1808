/*
 * Opens the playground view. It builds a PlaygroundWindowModel through the object factory, asks it
 * for its playground base view model and makes that the current view model of the main view.
 * IsEnabled is overridden to always return false.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Playground.App;
using Selratia.Ui.Playground.ViewModels;

using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
	public class PlaygroundCommand : BaseCommandAsyncWithBaseResult<IModalStackProviderAndMainViewModel>, IMainMenuCommand
	{
		private readonly IObjectFactory objectFactory;

		public PlaygroundCommand(IColibriLoggerSingleton logger, IObjectFactory objectFactory) : base(logger, objectFactory)
		{
			this.objectFactory = objectFactory;
		}

		public override ColibriCommandType ColibriCommandType => ColibriCommandType.PlaygroundColibriCommand;

		public override bool IsEnabled => false;

		protected override async Task<ICommandResultBase> OnExecuteAsync(IModalStackProviderAndMainViewModel parameters, CancellationToken cancellationToken)
		{
			await parameters.SetCurrentViewModelAsync(Create(), cancellationToken).ConfigureAwait(false);
			return CommandResult.CreateSuccessCommandResult();
		}

		/// <summary>
		/// A new window model and a new view model are created on each call.
		/// </summary>
		private PlaygroundBaseViewModel Create()
		{
			return this.objectFactory.Create<PlaygroundWindowModel>().CreatePlaygroundBaseViewModel();
		}
	}
}
