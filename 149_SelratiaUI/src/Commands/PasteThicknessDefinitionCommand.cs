/*
 * Imports thickness definitions pasted as XML text into the thickness definition editor.
 * CanExecute needs a selected colorant set and, outside the web case, clipboard text that starts
 * with an XML declaration. OnExecuteAsync hands the local ExecuteAsync to the UI clipboard
 * service, together with the editor's root as modal stack provider and as main view model.
 * ExecuteAsync reads the clipboard text into ink formulations and imports them as thickness
 * definitions. It binds each definition to the selected colorant set and its default thickness
 * unit, saves them, then reinitializes the editor and reselects the colorant set.
 */
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Services.ImportExport;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Startup.Common.Abstractions;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.ThicknessDefinitionEditor.ViewModels;

using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Selratia.Ui.Commands
{
	public class PasteThicknessDefinitionCommand : BaseCommandAsyncWithBaseResult<PasteThicknessDefinitionCommand.Parameters>, IContextMenuCommand<PasteThicknessDefinitionCommand.Parameters>
	{
		private readonly IColibriUiClipboardService colibriUiClipboardService;
		private readonly IIftxThicknessDefinitionReader iftxThicknessDefinitionReader;
		private readonly IIftxThicknessDefinitionImporter iftxThicknessDefinitionImporter;
		private readonly IClipboardHelper clipboardHelper;
		private readonly IThicknessDefinitionRepository thicknessDefinitionRepository;
		private readonly IColibriClipboardService colibriClipboardService;
		private readonly IAppType appType;

		public PasteThicknessDefinitionCommand(
			IColibriLoggerSingleton logger,
			IColibriUiClipboardService colibriUiClipboardService,
			IIftxThicknessDefinitionReader iftxThicknessDefinitionReader,
			IIftxThicknessDefinitionImporter iftxThicknessDefinitionImporter,
			IClipboardHelper clipboardHelper,
			IThicknessDefinitionRepository thicknessDefinitionRepository,
			IColibriClipboardService colibriClipboardService,
			IAppType appType,
			IObjectFactory objectFactory) : base(logger, objectFactory)
		{
			this.colibriUiClipboardService = colibriUiClipboardService;
			this.iftxThicknessDefinitionReader = iftxThicknessDefinitionReader;
			this.iftxThicknessDefinitionImporter = iftxThicknessDefinitionImporter;
			this.clipboardHelper = clipboardHelper;
			this.thicknessDefinitionRepository = thicknessDefinitionRepository;
			this.colibriClipboardService = colibriClipboardService;
			this.appType = appType;
		}

		public override ColibriCommandType ColibriCommandType => ColibriCommandType.PasteThicknessDefinitionColibriCommand;

		protected override async Task<ICommandResultBase> OnExecuteAsync(Parameters parameters, CancellationToken cancellationToken)
		{
			// Reading and importing happen before the colorant set check, so unreadable XML fails
			// first. If no colorant set is selected, or the selected one has an empty Oid, the
			// method throws InvalidOperationException and nothing is saved.
			async Task<bool> ExecuteAsync()
			{
				string clipboardContent = clipboardHelper.GetTextFromClipboard();
				// The text is encoded as UTF-8 into a memory stream because the reader takes a
				// stream.
				using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(clipboardContent)))
				{
					var inkFormulations = iftxThicknessDefinitionReader.Read(stream);
					var thicknessDefinitions = iftxThicknessDefinitionImporter.Import(inkFormulations);
					var selectedColorantSetPreview = parameters.ThicknessDefinitionEditorBaseViewModel.GetSelectedColorantSetPreview();
					if (selectedColorantSetPreview == null || selectedColorantSetPreview.Oid == Guid.Empty)
					{
						throw new InvalidOperationException("No ColorantSet selected.");
					}

					// ColorantSetOid and Unit are overwritten on every imported definition, so any
					// values the pasted data held for them are replaced by the selected preview's
					// values.
					foreach (var definition in thicknessDefinitions)
					{
						definition.ColorantSetOid = selectedColorantSetPreview.Oid;
						definition.Unit = selectedColorantSetPreview.DefaultThicknessUnitClass;
					}

					await thicknessDefinitionRepository.SaveAsync(thicknessDefinitions, cancellationToken).ConfigureAwait(false);
					// CurrentColorantSetOid is assigned after InitAsync finishes, so this value is
					// the one that remains once the editor is reinitialized.
					await parameters.ThicknessDefinitionEditorBaseViewModel.InitAsync().ConfigureAwait(false);
					parameters.ThicknessDefinitionEditorBaseViewModel.CurrentColorantSetOid = selectedColorantSetPreview.Oid;
				}

				return true;
			}

			// The as casts give null when Root does not implement the interface. ExecuteAsync is
			// passed as a delegate, so whether and when it runs is decided by GetStringAsync. This
			// method returns success once that call completes without throwing.
			await colibriUiClipboardService.GetStringAsync(parameters.ThicknessDefinitionEditorBaseViewModel.Root as IModalStackProvider, parameters.ThicknessDefinitionEditorBaseViewModel.Root as IMainViewModel, DisplayName, ExecuteAsync);

			return CommandResult.CreateSuccessCommandResult();
		}

		/// <summary>
		/// CanExecute checks CurrentColorantSetOid, while ExecuteAsync checks the selected preview
		/// instead. In the web case the clipboard is not read at all; with a colorant set selected,
		/// it returns true even for an empty clipboard. Otherwise, blank or non-XML text gives
		/// false.
		/// </summary>
		public bool CanExecute(Parameters contextMenuParameters)
		{
			bool colorantSetSelected = contextMenuParameters.ThicknessDefinitionEditorBaseViewModel.CurrentColorantSetOid != Guid.Empty;

			if (appType.IsWebCase)
			{
				return colorantSetSelected;
			}

			string clipboardContent = colibriClipboardService.GetTextFromClipboard();
			bool hasContent = !string.IsNullOrWhiteSpace(clipboardContent);

			return colorantSetSelected && hasContent && clipboardContent.StartsWith("<?xml");
		}

		public new class Parameters : ContextMenuParameters
		{
			public ThicknessDefinitionEditorBaseViewModel ThicknessDefinitionEditorBaseViewModel { get; }

			public Parameters(ThicknessDefinitionEditorBaseViewModel thicknessDefinitionEditorBaseViewModel)
			{
				ThicknessDefinitionEditorBaseViewModel = thicknessDefinitionEditorBaseViewModel;
			}
		}
	}
}
