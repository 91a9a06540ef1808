/*
 * Backs the anilox roller editor screen. It keeps an observable list of rollers loaded from the
 * repository, shows it through a generic grid, and opens a modal editor for new or existing
 * rollers. Grid selection events fill the selected-ID list and the current ID, which the edit,
 * delete and context-menu paths then read. Saving or cancelling the modal reloads the list and
 * clears the editor, and deletion is confirmed through a message box before it runs in the
 * background. The constructor builds the grid and InitAsync rebuilds it, each time unhooking the
 * previous grid's event handlers first.
 */
namespace Selratia.Ui.AniloxRollerEditor.ViewModels;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.EntitySearchParameters;
using Selratia.Domain.ExecutionContexts;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.RepositoryExtensions.Delete;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Commands;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Modal.Models;
using FluentValidation;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;

public class AniloxRollerEditorBaseViewModel : ColibriViewModel, IHasContextMenu, IDisposable
{
	/// <summary>
	/// Holds every ID currently selected in the grid. The selection handler replaces its contents,
	/// delete copies it before awaiting, and it is cleared after each delete.
	/// </summary>
	public readonly List<Guid> AllSelectedAniloxRollerOids = new List<Guid>();

	private readonly IColibriLogger logger;
	private readonly IDateTimeAdapter dateTimeAdapter;
	private readonly IAniloxRollerFactory aniloxRollerFactory;
	private readonly IAniloxRollerRepository aniloxRollerRepository;
	private readonly Selratia.Ui.ContextMenu.AniloxRollerContextMenuUiService aniloxRollerContextMenuUiService;
	private readonly EditAniloxRollerCommand editAniloxRollerCommand;
	private readonly IObjectFactory objectFactory;
	private readonly AniloxRollerGridOptionsProvider aniloxRollerGridOptionsProvider;
	private readonly IPropertyRepository propertyRepository;
	private EditAniloxRollerViewModel editAniloxRollerViewModel = default!;

	private GenericGridViewModel<AniloxRoller> aniloxRollerGridViewModel = default!;
	private bool loadingAniloxRollers;
	/// <summary>
	/// Guid.Empty stands for no current roller. It is set that way in the constructor and after
	/// every delete, and otherwise follows the first selected grid row.
	/// </summary>
	private Guid currentAniloxRollerOid;
	private string settingsTitle = null!;
	private ImprovedObservableCollection<AniloxRoller> aniloxRollers = null!;
	private RamphastosVoidCommand addNewAniloxRollerCommand = null!;
	private RamphastosVoidCommand updateContextMenuCommand = null!;
	private RamphastosCommand executeContextMenuCommand = null!;
	private ImprovedObservableCollection<MenuNode> contextMenuItems = null!;

	public AniloxRollerEditorBaseViewModel(
		EditAniloxRollerViewModel editAniloxRollerVm,
		IAniloxRollerRepository aniloxRollerRepository,
		IColibriLogger logger,
		IAniloxRollerFactory aniloxRollerFactory,
		IDateTimeAdapter dateTimeAdapter,
		Selratia.Ui.ContextMenu.AniloxRollerContextMenuUiService aniloxRollerContextMenuUiService,
		EditAniloxRollerCommand editAniloxRollerCommand,
		IWhiteLabelService whiteLabelService,
		IObjectFactory objectFactory,
		AniloxRollerGridOptionsProvider aniloxRollerGridOptionsProvider,
		IPropertyRepository propertyRepository)
	{
		this.WatchPropertyChanges = false;
		this.EditAniloxRollerViewModel = editAniloxRollerVm;
		// The collection is created before the grid so the grid options receive this exact
		// instance. Loading later clears and refills it instead of replacing it, which keeps the
		// grid pointed at the same list.
		this.AniloxRollers = new ImprovedObservableCollection<AniloxRoller>();
		this.aniloxRollerRepository = aniloxRollerRepository;
		this.logger = logger;
		this.aniloxRollerFactory = aniloxRollerFactory;
		this.dateTimeAdapter = dateTimeAdapter;
		this.aniloxRollerContextMenuUiService = aniloxRollerContextMenuUiService;
		this.editAniloxRollerCommand = editAniloxRollerCommand;
		this.objectFactory = objectFactory;
		this.aniloxRollerGridOptionsProvider = aniloxRollerGridOptionsProvider;
		this.propertyRepository = propertyRepository;

		this.InitAniloxRollerGridViewModel();
		this.LoadingAniloxRollers = false;
		this.CurrentAniloxRollerOid = Guid.Empty;

		// With the global settings context active, the title is the ColorMatch literal, a dash and
		// the edit literal. Otherwise it is only the plain list literal, and both pass through the
		// white-label service.
		var editAniloxRollers = GlobalSettingsContext.GlobalSettingsContextActive 
			? whiteLabelService.Whiten(LiteralsResx.EditAniloxRollers)
			: whiteLabelService.Whiten(LiteralsResx.AniloxRollers);

		this.SettingsTitle = GlobalSettingsContext.GlobalSettingsContextActive 
			? whiteLabelService.Whiten(LiteralsResx.ColorMatch) + " - " + editAniloxRollers
			: editAniloxRollers;
	}

	public EditAniloxRollerViewModel EditAniloxRollerViewModel
	{
		get => this.editAniloxRollerViewModel;
		private set => this.SetValue(value: value, field: ref this.editAniloxRollerViewModel);
	}

	public GenericGridViewModel<AniloxRoller> AniloxRollerGridViewModel
	{
		get
		{
			return this.aniloxRollerGridViewModel;
		}
		private set
		{
			this.SetValue(value: value, field: ref this.aniloxRollerGridViewModel);
		}
	}

	public bool LoadingAniloxRollers
	{
		get
		{
			return this.loadingAniloxRollers;
		}
		private set
		{
			this.SetValue(value: value, field: ref this.loadingAniloxRollers);
		}
	}

	public Guid CurrentAniloxRollerOid
	{
		get
		{
			return this.currentAniloxRollerOid;
		}
		set
		{
			this.SetValue(value: value, field: ref this.currentAniloxRollerOid);
		}
	}

	public Guid GuidEmpty => Guid.Empty;

	public string SettingsTitle
	{
		get
		{
			return this.settingsTitle;
		}
		set
		{
			this.SetValue(value: value, field: ref this.settingsTitle);
		}
	} 

	public ImprovedObservableCollection<AniloxRoller> AniloxRollers
	{
		get
		{
			return this.aniloxRollers;
		}
		private set
		{
			this.SetValue(value: value, field: ref this.aniloxRollers);
		}
	}

	/// <summary>
	/// Created on first access and reused after that through the null-coalescing assignment.
	/// </summary>
	public RamphastosVoidCommand AddNewAniloxRollerCommand => this.addNewAniloxRollerCommand ??= this.CreateCommand(
		ref this.addNewAniloxRollerCommand,
		action: this.AddNewAniloxRoller,
		propertyName: nameof(this.AddNewAniloxRollerCommand));

	public async Task InitAsync()
	{
		this.InitAniloxRollerGridViewModel();
		await this.LoadAniloxRollerAsync().ConfigureAwait(false);
	}

	public void Dispose()
	{
		this.DisposeAniloxRollerGridViewModel();
	}

	/// <summary>
	/// Only unhooks the selection and double-click handlers, so the old grid no longer calls back
	/// into this view model. Failures are logged, not rethrown.
	/// </summary>
	private void DisposeAniloxRollerGridViewModel()
	{
		if (this.AniloxRollerGridViewModel is null)
		{
			return;
		}

		try
		{
			this.AniloxRollerGridViewModel.SelectionChanged -= this.AniloxRollerGridViewModelOnSelectionChanged;
			this.AniloxRollerGridViewModel.DoubleClick -= this.OnDoubleClick;
		}
		catch (Exception e)
		{
			this.logger.Error("DisposeAniloxRollerGridViewModel failed.", e);
		}
	}

	/// <summary>
	/// Sets the loading flag around the fetch, then sorts the rollers by name and swaps the
	/// contents in place. The result is true on every path, since errors are only logged inside.
	/// </summary>
	private async Task<bool> LoadAniloxRollerAsync()
	{
		this.LoadingAniloxRollers = true;

		try
		{
			var aniloxRollersFromRepo = await this.aniloxRollerRepository.GetAllAsync(this.RamphastosCancellationToken).ConfigureAwait(false);
			this.AniloxRollers.Clear();
			this.AniloxRollers.AddRange(aniloxRollersFromRepo.OrderBy(i => i.Name).ToList());
		}
		catch (Exception e)
		{
			this.logger.Error(e);
		}

		this.LoadingAniloxRollers = false;
		return true;
	}
	
	/// <summary>
	/// Stamps the edited roller with the current UTC time and the user ID, then saves it. If
	/// anything throws, the error is shown and false is returned before the reload, so the editor
	/// keeps its roller. On success the list is reloaded from the repository and the editor is
	/// emptied.
	/// </summary>
	public async Task<bool> SaveEditedAniloxRollerAsync()
	{
		try
		{
			var aniloxRoller = this.EditAniloxRollerViewModel.GetAniloxRoller();
			aniloxRoller.ModificationDate = this.dateTimeAdapter.UtcNow;
			aniloxRoller.SelratiaUser = this.objectFactory.Create<IUserState>().GetUserId();
			var saveCount = await this.aniloxRollerRepository.SaveAsync(aniloxRoller, this.RamphastosCancellationToken).ConfigureAwait(false);
			this.logger.DebugFormat("Saving of edited AniloxRoller affected {0} row(s).", saveCount);
		}
		catch (Exception e)
		{
			this.ShowErrorAndLogDetails(this.logger, e, ColibriModuleEnum.ColorMatch, nameof(this.SaveEditedAniloxRollerAsync));
			return false;
		}

		var result = await this.LoadAniloxRollerAsync().ConfigureAwait(false);
		this.DisableEditing();
		return result;
	}

	/// <summary>
	/// Nothing is saved here; the list is reloaded from the repository and the editor is emptied.
	/// </summary>
	public async Task<bool> CancelEditedAniloxRollerAsync()
	{
		var result = await this.LoadAniloxRollerAsync().ConfigureAwait(false);
		this.DisableEditing();
		return result;
	}
	
	/// <summary>
	/// A new roller starts with empty texts, zero lines and volume, lines per centimetre and cubic
	/// centimetres per square metre as its units, and no print unit number. It is only persisted
	/// when the dialog's OK path saves it.
	/// </summary>
	private void AddNewAniloxRoller()
	{
		var aniloxRoller = this.aniloxRollerFactory.Create(
			name: string.Empty,
			id: string.Empty,
			rollerLinesUnit: RollerLinesUnit.LinesPerCentimeter,
			lines: 0,
			rollerVolumeUnit: RollerVolumeUnit.CubicCentimeterPerSquareMeter,
			volume: 0,
			supplier: string.Empty,
			supplierId: string.Empty,
			printingPressId: string.Empty,
			printUnitNumber: null);

		this.SetForEditing(aniloxRoller);
	}

	/// <summary>
	/// Reads the roller for CurrentAniloxRollerOid, which the grid selection handler keeps up to
	/// date, and opens it in the dialog.
	/// </summary>
	public async Task<bool> EditAniloxRollerAsync()
	{
		var aniloxRoller = await this.aniloxRollerRepository.GetSingleAsync(this.CurrentAniloxRollerOid, this.RamphastosCancellationToken).ConfigureAwait(false);
		this.SetForEditing(aniloxRoller);
		return true;
	}

	/// <summary>
	/// The editor is initialised before the dialog is pushed so the dialog shows this roller. OK
	/// runs the save path and Cancel runs the cancel path.
	/// </summary>
	private void SetForEditing(AniloxRoller aniloxRoller)
	{
		this.EditAniloxRollerViewModel.Initialize(aniloxRoller);
		
		this.PushModalDialog(
			LiteralsResx.AniloxRoller,
			this.EditAniloxRollerViewModel,
			LiteralsResx.OK,
			LiteralsResx.CANCEL,
			this.SaveEditedAniloxRollerAsync,
			async () => await this.CancelEditedAniloxRollerAsync(),
			ModalDialogSize.Medium);
	}

	private void DisableEditing()
	{
		this.EditAniloxRollerViewModel.Initialize(null);
	}

	public void ConfirmDeleteOfAniloxRoller()
	{
		var propertyEnumerationDeleteQuestion = LiteralsResx.DoYouReallyWantDeleteAniloxRoller;

		this.RamphastosMessageBox.Show(
			propertyEnumerationDeleteQuestion,
			string.Empty,
			MessageBoxButtons.YesNo,
			this.PropertyEnumerationDeleteQuestionCallback);
	}

	/// <summary>
	/// Any button other than Yes ends here. On Yes the delete runs on the thread pool and is not
	/// awaited, so the message box callback returns at once.
	/// </summary>
	private void PropertyEnumerationDeleteQuestionCallback(MessageBoxButton button)
	{
		if (button != MessageBoxButton.Yes)
		{
			return;
		}

		_ = Task.Run(this.DeleteAniloxRollerAsync);
	}

	/// <summary>
	/// The selection is copied first, so changes to the grid selection during the awaits cannot
	/// alter which rollers are deleted. The rollers are looked up by primary key and passed to the
	/// repository's delete together with the property repository. Whatever the outcome, the list is
	/// reloaded, the current ID is reset to Guid.Empty and the selection is cleared.
	/// </summary>
	public async Task DeleteAniloxRollerAsync()
	{
		var toBeDeleted = new List<Guid>(this.AllSelectedAniloxRollerOids);
		var filterSet = new AniloxRollerFilterSet();
		filterSet.AddPrimaryKeys(toBeDeleted);
		var aniloxRollerCollection = await this.aniloxRollerRepository.GetByFilterAsync(filterSet, this.RamphastosCancellationToken).ConfigureAwait(false);
		if (await this.aniloxRollerRepository.DeleteAsync(this.propertyRepository, aniloxRollerCollection, this.RamphastosCancellationToken, new Progress<Selratia.Domain.ProgressInformation>()).ConfigureAwait(false))
		{
			this.logger.DebugFormat("Successfully deleted AniloxRoller(s) ({0}).", toBeDeleted);
		}
		else 
		{
			this.logger.ErrorFormat("Could not delete AniloxRoller(s)).", toBeDeleted);
		}

		await this.LoadAniloxRollerAsync().ConfigureAwait(false);
		this.CurrentAniloxRollerOid = this.GuidEmpty;
		this.AllSelectedAniloxRollerOids.Clear();
	}
	
	private void InitAniloxRollerGridViewModel()
	{
		this.DisposeAniloxRollerGridViewModel();
		var gridOptions = this.aniloxRollerGridOptionsProvider.GetGridOptions(this.AniloxRollers);
		this.AniloxRollerGridViewModel = new GenericGridViewModel<AniloxRoller>(gridOptions);
		this.AniloxRollerGridViewModel.SelectionChanged += this.AniloxRollerGridViewModelOnSelectionChanged;
		this.AniloxRollerGridViewModel.DoubleClick += this.OnDoubleClick;
	}
	
	/// <summary>
	/// The selected-ID list is replaced with the event's IDs. The current ID only moves when the
	/// grid's first selected element is not Guid.Empty, so clearing the selection leaves the
	/// previous current ID in place while the list becomes empty.
	/// </summary>
	private void AniloxRollerGridViewModelOnSelectionChanged(object sender, Selratia.Domain.Events.SelectionChangedEventArgs args)
	{
		try
		{
			this.AllSelectedAniloxRollerOids.Clear();
			this.AllSelectedAniloxRollerOids.AddRange(args.SelectedItemdOids);
			if (this.AniloxRollerGridViewModel.FirstSelectedElementOid == Guid.Empty)
			{
				return;
			}
			this.CurrentAniloxRollerOid = this.AniloxRollerGridViewModel.FirstSelectedElementOid;
		}
		catch (Exception e)
		{
			this.ShowErrorAndLogDetails(this.logger, e, ColibriModuleEnum.ColorMatch, nameof(this.AniloxRollerGridViewModelOnSelectionChanged));
		}
	}
	
	/// <summary>
	/// Double-clicking a row runs the edit command and passes it this view model.
	/// </summary>
	private async Task OnDoubleClick(object sender, Selratia.Domain.Events.DoubleClickEventArgs eventArgs)
	{
		await this.editAniloxRollerCommand.ExecuteAsync(new EditAniloxRollerCommand.Parameters(this), this.RamphastosCancellationToken).ConfigureAwait(false);
	}
	
	private void InitContextMenu()
	{
		var aniloxRollerEditorMenu = this.aniloxRollerContextMenuUiService.InitContextMenu(this);
		this.ContextMenuItems = new ImprovedObservableCollection<MenuNode>(aniloxRollerEditorMenu.SubItems.ToList());
	}
	
	public RamphastosVoidCommand UpdateContextMenuCommand => this.updateContextMenuCommand ??= this.CreateCommand(
		ref this.updateContextMenuCommand,
		action: this.TriggerContextMenuUpdate,
		propertyName: nameof(this.UpdateContextMenuCommand));
	
	/// <summary>
	/// The menu is rebuilt on each request and handed to the script-side view model through a
	/// dynamic call. If the script member is missing or fails, the exception surfaces here and is
	/// only logged.
	/// </summary>
	private void TriggerContextMenuUpdate()
	{
		try
		{
			this.InitContextMenu();
			dynamic jsViewModel = this.JavaScriptViewModel;
			jsViewModel.renderContextMenuCallBackWithMenuItems(this.ContextMenuItems);
		}
		catch (Exception e)
		{
			this.logger.Error(e);
		}
	}
	
	public RamphastosCommand ExecuteContextMenuCommand => this.executeContextMenuCommand ??= this.CreateCommand<string>(
		ref this.executeContextMenuCommand,
		action: this.ExecuteContextMenuCommandItem,
		propertyName: nameof(this.ExecuteContextMenuCommand), null);
	
	/// <summary>
	/// The command is started without being awaited, so the catch here only sees errors from
	/// starting it. Errors inside the command are handled by the continuation, and a failed result
	/// is shown as a warning.
	/// </summary>
	private void ExecuteContextMenuCommandItem(string itemId)
	{
		try
		{
			// StartNew with an async lambda returns a task of a task. Unwrap makes the
			// continuation follow the inner work, so faults from the awaited command reach the
			// error display, not just faults from launching the lambda.
			_ = Task.Factory.StartNew(async () =>
			{
				ICommandResultBase commandResult = await this.aniloxRollerContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId, this, this.RamphastosMessageBox, this.RamphastosCancellationToken).ConfigureAwait(false);
				// A successful result ends silently. Any other result shows its message as a
				// warning with an OK button.
				if (commandResult.Success)
				{
					return;
				}
				
				this.RamphastosMessageBox.Show(
					commandResult.Message,
					LiteralsResx.WARNING,
					MessageBoxButtons.Ok,
					null);
			}, this.RamphastosCancellationToken, TaskCreationOptions.None, TaskScheduler.Current).Unwrap().ContinueWith(t => this.ShowErrorAndLogDetails(this.logger, t.Exception!.GetBaseException(), ColibriModuleEnum.ColorMatch, nameof(this.ExecuteContextMenuCommandItem)), TaskContinuationOptions.OnlyOnFaulted);
		}
		catch (Exception ex)
		{
			this.ShowErrorAndLogDetails(this.logger, ex, ColibriModuleEnum.ColorMatch, nameof(this.ExecuteContextMenuCommandItem));
		}
	}
	
	public ImprovedObservableCollection<MenuNode> ContextMenuItems
	{
		get => this.contextMenuItems; 
		private set => this.SetValue(value: value, field: ref this.contextMenuItems);
	}
}
