/*
 * Pastes ingredient combination lists from the clipboard into an ingredient combi list editor.
 * OnExecuteAsync turns on the editor's loading state and asks GetModelFromClipboard for the first
 * container parsed from clipboard text that was placed there by a cut. It then passes each model
 * in that container to the editor view model's paste method. A model whose Oid is already in the
 * repository is pasted with overwrite only after the user answers Yes in a message box; any other
 * model is pasted straight away without overwrite. CanExecute checks only that the clipboard text
 * decodes to the container type.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.JobAggregate.IngredientCombiLists;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;

using Selratia.Ui.EditIngredientCombiList.ViewModels;
using Selratia.Ui.Interfaces;

using ObriLin.Core.MessageBox;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
	public class PasteIngredientCombiListCommand : BaseCommandAsyncWithBaseResult<PasteIngredientCombiListCommand.Parameters>, IContextMenuCommand<PasteIngredientCombiListCommand.Parameters>
	{
		private readonly IColibriClipboardService clipboard;
		private readonly IEntityStringifier entityStringifier;
		private readonly IClipboardHelper clipboardHelper;
		private readonly IIngredientCombiListRepository ingredientCombiListRepository;

		public PasteIngredientCombiListCommand(
			IColibriLoggerSingleton logger,
			IColibriClipboardService clipboard,
			IEntityStringifier entityStringifier,
			IClipboardHelper clipboardHelper,
			IIngredientCombiListRepository ingredientCombiListRepository,
			IObjectFactory objectFactory) : base(logger, objectFactory)
		{
			this.clipboard = clipboard;
			this.entityStringifier = entityStringifier;
			this.clipboardHelper = clipboardHelper;
			this.ingredientCombiListRepository = ingredientCombiListRepository;
		}

		/// <summary>
		/// When no container is found, the command shows an Error:2 warning toast and still returns
		/// a success result. The finally block clears Loading on every exit path, including
		/// exceptions and cancellation during the wait.
		/// </summary>
		protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken) // async used for sleeptimer
		{
			try
			{
				parameters.IngredientCombiListViewModel.Loading = true;
				await SleepService.WaitForLoadingAnimationAsync(cancellationToken).ConfigureAwait(false);

				var listOfClipboardContent = GetModelFromClipboard(parameters);

				if (listOfClipboardContent == null)
				{
					parameters.IngredientCombiListViewModel.CreateToastr(
						LiteralsResx.CouldNotImportIngredientCombiList + " Error:2",
						LiteralsResx.ColorMatch,
						ToastModel.ToastrTypeEnum.Warning,
						ToastModel.ToastrMessageTypeEnum.doesNotClose);
					parameters.IngredientCombiListViewModel.Loading = false;
					return CommandResult.CreateSuccessCommandResult();
				}

				// Models are checked one at a time. For an existing Oid the loop does not await
				// the user's answer itself; the paste for that model happens in the message box
				// callback.
				foreach (var model in listOfClipboardContent.Models)
				{
					if (await ingredientCombiListRepository.GetSingleAsync(model.Oid, cancellationToken).ConfigureAwait(false) != null)
					{
						// Loading is turned off before asking, so the question is never shown over
						// the loading state.
						parameters.IngredientCombiListViewModel.Loading = false;

						parameters.IngredientCombiListViewModel.RamphastosMessageBox.Show(
						LiteralsResx.TheCombiListAlreadyExistsDoYouReallyWantToOverwriteIt,
						string.Empty,
						MessageBoxButtons.YesNo,
						b => PasteAndOverwriteFromClipboardWrapper(b, parameters, model));
					}
					else
					{
						// New Oids are pasted with overwrite set to false. This call is awaited,
						// so each paste finishes before the next model is checked.
						await parameters.IngredientCombiListViewModel.PasteAndOverwriteFromClipboardAsync(false, model);

					}
				}

				return CommandResult.CreateSuccessCommandResult();
			}
			finally
			{
				parameters.IngredientCombiListViewModel.Loading = false;
			}
		}

		/// <summary>
		/// Returns null after an Error:1 toast when the clipboard data did not come from a cut or
		/// does not decode to the container type. It also returns null, without a toast, when the
		/// item list cannot be parsed. When several containers are parsed, only the first is used.
		/// An empty list yields null through FirstOrDefault, which the caller treats as the Error:2
		/// case.
		/// </summary>
		public IngredientCombiListDataTransferContainerModel GetModelFromClipboard(Parameters parameters)
		{
			var type = clipboardHelper.GetTypeOfClipboardData(out var commandType, out bool checkImportPermission, out var contentType, out var stringifiedElement);
			if (commandType != ClipboardCommandType.Cut || type != typeof(IngredientCombiListDataTransferContainerModel))
			{
				parameters.IngredientCombiListViewModel.CreateToastr(
					LiteralsResx.CouldNotImportIngredientCombiList + " Error:1",
					LiteralsResx.ColorMatch,
					ToastModel.ToastrTypeEnum.Warning,
					ToastModel.ToastrMessageTypeEnum.doesNotClose);
				parameters.IngredientCombiListViewModel.Loading = false;
				return null;
			}

			var toCut = clipboardHelper.ItemListFromString<IngredientCombiListDataTransferContainerModel>(stringifiedElement);
			if (toCut == null)
			{
				return null;
			}

			return toCut.FirstOrDefault();
		}

		/// <summary>
		/// Any answer other than Yes drops the model. On Yes, the overwriting paste is started with
		/// Task.Run and its task is not awaited here, so the callback returns at once.
		/// </summary>
		private void PasteAndOverwriteFromClipboardWrapper(MessageBoxButton button, Parameters parameters, IngredientCombiListDataTransferModel model)
		{
			if (MessageBoxButton.Yes == button)
			{
				Task.Run(() => parameters.IngredientCombiListViewModel.PasteAndOverwriteFromClipboardAsync(true, model));
			}
		}

		/// <summary>
		/// Only the decoded type is checked here; the cut requirement is applied later, in
		/// GetModelFromClipboard.
		/// </summary>
		public bool CanExecute(Parameters contextMenuParameters)
		{
			string stringifiedElement = clipboard.GetTextFromClipboard(CancellationToken.None);
			if (string.IsNullOrWhiteSpace(stringifiedElement))
			{
				return false;

			}
			ExtractType(stringifiedElement, out _, out Type type, out _);
			return type == typeof(IngredientCombiListDataTransferContainerModel);
		}

		/// <summary>
		/// checkImportPermission is true only for cut data that decoded without error. For example,
		/// Cut with isError false gives true, while any other command type gives false.
		/// </summary>
		private void ExtractType(string stringifiedElement, out Type contentType, out Type type, out bool checkImportPermission)
		{
			Type newType = entityStringifier.GetTypeOfStringifiedData(stringifiedElement, out var commandType, out var isError, out contentType);
			type = newType;
			checkImportPermission = (commandType == ClipboardCommandType.Cut && !isError);
		}

		public override ColibriCommandType ColibriCommandType => ColibriCommandType.PasteIngredientCombiListColibriCommand;

		/// <summary>
		/// Carries the editor view model that receives the pasted models and whose Loading flag and
		/// toasts the command drives.
		/// </summary>
		public new class Parameters : ContextMenuParameters
		{
			public IngredientCombiListEditorViewModel IngredientCombiListViewModel { get; }

			public Parameters(IngredientCombiListEditorViewModel ingredientCombiListViewModel)
			{
				this.IngredientCombiListViewModel = ingredientCombiListViewModel;
			}
		}
	}

}
