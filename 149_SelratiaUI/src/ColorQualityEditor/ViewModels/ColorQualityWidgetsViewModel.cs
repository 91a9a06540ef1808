/*
 * Editor-side state for a color quality's measurement sequences: a grid of the non-deleted job
 * sequences, a current selection, and commands to navigate, enable or disable, add, delete and
 * reassign measurements. A selection is never stored directly; it is raised through
 * colorQuality.RaiseSequenceChangedEvent, and OnSequenceChangedHandler then records the oid and
 * recomputes the enabled flag, page number, edit availability and grid rows. Initialize must run
 * before most members, because they dereference colorQuality and AllSequencesGrid. Tab changes
 * from the injected tab menu close the all-measurements panel and refresh the tab-dependent flags.
 * Dispose detaches the grid, tab menu and sequence-changed handlers and disposes the tab menu.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Auth.Infrastructure.Extensions;
using Selratia.Domain.Abstractions;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Permissions;
using Selratia.Produce.Cq.Entities.Constants;
using Selratia.Ui.ColorQualityEditor.Models;
using Selratia.Ui.ColorQualityEditor.Service;
using Selratia.Ui.ColorQualityEditor.ViewModels.Wizard;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.TabMenu.ViewModels;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;

namespace Selratia.Ui.ColorQualityEditor.ViewModels
{
	/// <summary>
	/// Disposable because it subscribes to events on the tab menu, the grid and the color quality,
	/// and those handlers must be detached.
	/// </summary>
	public class ColorQualityWidgetsViewModel : ColibriViewModel, IDisposable
	{
		private readonly IColibriLoggerSingleton logger;
		private readonly UiJobSettingsFactory uiJobSettingsFactory;
		private readonly IJobSequenceFactory jobSequenceFactory;
		private readonly IObjectFactory objectFactory;
		private readonly JobSequenceModelGridOptionsProvider jobSequenceModelGridOptionsProvider;
		private readonly IColorQualityRepository colorQualityRepository;
		private GridOptions<JobSequenceModel> gridOptions;
		private ColorQuality colorQuality;
		private GenericGridViewModel<JobSequenceModel> allSequencesGrid;
		/// <summary>
		/// One-based position of the selected sequence among non-deleted sequences, in collection
		/// order.
		/// </summary>
		private int selectedSequencePageNumber;
		private int numberOfAllMeasStrips;
		private bool currentMeasurementEnabled;
		private bool allMeasurementsVisible;
		/// <summary>
		/// Guid.Empty means nothing is selected; only OnSequenceChangedHandler assigns it.
		/// </summary>
		private Guid selectedSequenceOid;
		private bool editSequenceIsAvailable;
		/// <summary>
		/// Owned by this view model: it is disposed when replaced through the property setter or in
		/// Dispose.
		/// </summary>
		private TabMenuViewModel tabMenuViewModel;

		public ColorQualityWidgetsViewModel(
			IColibriLoggerSingleton logger,
			IJobSequenceFactory jobSequenceFactory,
			UiJobSettingsFactory uiJobSettingsFactory, 
			TabMenuViewModel tabMenuViewModel, 
			IObjectFactory objectFactory,
			JobSequenceModelGridOptionsProvider jobSequenceModelGridOptionsProvider,
			IColorQualityRepository colorQualityRepository)
		{
			this.logger = logger;
			this.jobSequenceFactory = jobSequenceFactory;
			this.uiJobSettingsFactory = uiJobSettingsFactory;
			// Assigned through the property so the setter's dispose-previous step runs; the field
			// is still null here, so nothing is disposed.
			this.TabMenuViewModel = tabMenuViewModel;
			this.objectFactory = objectFactory;
			this.jobSequenceModelGridOptionsProvider = jobSequenceModelGridOptionsProvider;
			this.colorQualityRepository = colorQualityRepository;
			// Subscribed after assignment so the handler is attached to the instance just stored.
			TabMenuViewModel.TabSelectionChanged += OnTabSelectionChanged;
		}

		/// <summary>
		/// Any missing link in the settings chain counts as ENABLED, so the panel is shown by
		/// default.
		/// </summary>
		public bool IsAllSequenceSettingsSetToVisible => (ColorQuality?.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityTargetSettings?.AllSequences ?? GuiElementStateEnum.ENABLED) == GuiElementStateEnum.ENABLED;

		public bool IsEditSequenceSettingsSetToVisible => (ColorQuality?.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityTargetSettings?.EditSequence ?? GuiElementStateEnum.ENABLED) == GuiElementStateEnum.ENABLED;

		/// <summary>
		/// True only for an industrial job type whose template skips the measurement property
		/// window; a missing part of the chain gives false.
		/// </summary>
		private bool IsSequenceEditable => (ColorQuality?.JobType.IsIndustrial() ?? false) && (colorQuality?.Settings?.TemplateData?.SkipMeasurementPropertyWindow ?? false);

		private void OnTabSelectionChanged(object sender, TabMenuChangedEventArgs e)
		{
			InitMeasurementItems(e?.TabModel);
		}

		private void InitMeasurementItems(Selratia.Ui.TabMenu.Models.TabModel aTabModel)
		{
			// The all-measurements panel is closed whenever the tab changes.
			if (AllMeasurementsVisible)
			{
				AllMeasurementsVisible = false;
			}

			logger.DebugFormat("Current tab: '{0}'", aTabModel?.TabTypeOid);

			// These are computed from the selected tab and raise no change notification
			// themselves, so it is raised here.
			OnPropertyChanged(nameof(ShowAllMeasurementsButton));
			OnPropertyChanged(nameof(ShowMeasurementNavigation));
		}

		public void Initialize(ColorQuality cq)
		{
			// Guards against a null cq before anything is stored.
			Check.ArgumentNullCheck(cq, nameof(cq), nameof(Initialize));

			ColorQuality = cq;

			// Grid options are built from the current non-deleted sequences.
			gridOptions = jobSequenceModelGridOptionsProvider.GetGridOptions(CreateAllSequencesDataSource());

			// The edit column must exist in the provided options; if it is missing, Initialize
			// aborts with an exception before the grid is created.
			ColumnDefiniton editMeasurementAssignmentModelColumn =
				gridOptions.columnDefs.FirstOrDefault(i => i.name == nameof(JobSequenceModel.EditMeasurementAssignmentModel))
					?? throw new NullReferenceException();
			// The column is shown only when the template allows editing and the sequence is
			// editable.
			editMeasurementAssignmentModelColumn.visible = IsEditSequenceSettingsSetToVisible && IsSequenceEditable;

			AllSequencesGrid = new GenericGridViewModel<JobSequenceModel>(gridOptions);
			AllSequencesGrid.CustomAction += OnCustomAction;

			NumberOfAllMeasStrips = GetNumberOfIncludedSequences();
			InitTabs();
			

			// Evaluations are created before the first selection, whose grid refresh reads each
			// sequence's evaluations.
			colorQuality.CreateEvaluations();

			// Subscribed before GoToLastSequence so the initial selection reaches the handler and
			// sets all selection-dependent state.
			colorQuality.SequenceChanged += OnSequenceChangedHandler;
			GoToLastSequence();
		}

		[DoNotSerializeToUi]
		public ColorQuality ColorQuality
		{
			get => colorQuality;
			private set => colorQuality = value;
		}
		
		public GenericGridViewModel<JobSequenceModel> AllSequencesGrid
		{
			get => allSequencesGrid;
			private set => SetValue(ref allSequencesGrid, value);
		}

		public int SelectedSequencePageNumber
		{
			get => selectedSequencePageNumber;
			set => SetValue(ref selectedSequencePageNumber, value);
		}

		public int NumberOfAllMeasStrips
		{
			get => numberOfAllMeasStrips;
			set => SetValue(ref numberOfAllMeasStrips, value);
		}

		public bool CurrentMeasurementEnabled
		{
			get => currentMeasurementEnabled;
			set => SetValue(ref currentMeasurementEnabled, value);
		}

		public bool AllMeasurementsVisible
		{
			get => allMeasurementsVisible;
			private set => SetValue(ref allMeasurementsVisible, value);
		}

		/// <summary>
		/// The user state is created anew on each read, and CreateAllSequencesDataSource reads this
		/// once per row.
		/// </summary>
		public bool HasEnableDisableSequencePermission => objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityEnableDisableSequence);

		public bool HasDeleteSequencePermission => objectFactory.Create<IUserState>().Principal.HasColibriPermission(Permission.ColorQualityDeleteSequence);

		[DoNotSerializeToUi]
		public ColorQualityMainViewModel MainViewModel { private get; set; }

		/// <summary>
		/// Depends on the currently selected tab, whose model is dereferenced without a null check.
		/// </summary>
		public bool ShowMeasurementNavigation =>
		    GetTabType().IsMeasurement();

		private JobLayoutTabType GetTabType()
		{
			return JobLayoutTabType.TryGetFromGuid(GetSelectedTabModel().TabTypeOid);
		}

		private Selratia.Ui.TabMenu.Models.TabModel GetSelectedTabModel()
		{
			return TabMenuViewModel.GetSelectedTabModel();
		}

		public bool ShowAllMeasurementsButton => (GetTabType().IsOverview() || GetTabType().IsTargetOrSpot()) && IsAllSequenceSettingsSetToVisible;

		/// <summary>
		/// Returns null for Guid.Empty or when the oid is no longer found; the lookup spans all
		/// sequences, deleted ones included.
		/// </summary>
		private JobSequence TryGetSelectedSequence()
		{
			if (selectedSequenceOid == default(Guid))
			{
				return null;
			}
			return colorQuality.JobSequences.FirstOrDefault(s => s.Oid == selectedSequenceOid);
		}

		private void SelectSequence(Guid oid)
		{
			// The selection takes effect only through the raised event and
			// OnSequenceChangedHandler.
			colorQuality.RaiseSequenceChangedEvent(new SelectedJobSequenceChangedEventArgs(oid));
		}

		private void OnSequenceChangedHandler(SelectedJobSequenceChangedEventArgs eventArgs)
		{
			selectedSequenceOid = eventArgs.SelectedJobSequenceOid;
			// True only when a sequence is selected and it is neither Ignored nor Deleted.
			CurrentMeasurementEnabled = IsMeasurementIgnored();
			SelectedSequencePageNumber = GetSequencePageNumber(selectedSequenceOid);
			// Recomputed on every selection, because it depends on whether the selected sequence
			// is the last one.
			EditSequenceIsAvailable = GetEditSequenceAvailability();
			UpdateAllSequenceGrid();
		}

		private void SelectSequence(JobSequence jobSequence)
		{
			// A null sequence selects Guid.Empty, meaning no selection.
			SelectSequence(jobSequence?.Oid ?? Guid.Empty);
		}

		[RamphastosCommand]
		public void GoToFirstSequence()
		{
			// Lowest Sequence number among non-deleted sequences; Guid.Empty when none remain.
			var oid = ColorQuality?.JobSequences?.Where(s => s.Classification != JobSequenceClassification.Deleted).OrderBy(s => s.Sequence).Select(i => i.Oid).FirstOrDefault() ?? Guid.Empty;
			SelectSequence(oid);
		}

		[RamphastosCommand]
		public void GoToLastSequence()
		{
			SelectSequence(GetLastSequenceOid());
		}

		private int GetNumberOfIncludedSequences()
		{
			return ColorQuality?.JobSequences?.Count(s => s.Classification != JobSequenceClassification.Deleted) ?? 0;
		}

		private Guid GetLastSequenceOid()
		{
			// Highest Sequence number among non-deleted sequences; Guid.Empty when none remain.
			return ColorQuality?.JobSequences?.Where(s => s.Classification != JobSequenceClassification.Deleted).OrderBy(s => s.Sequence).Select(i => i.Oid).LastOrDefault() ?? Guid.Empty;
		}

		[RamphastosCommand]
		public void GoToPreviousSequence()
		{
			GoToPreviousOrNextSequence(true);
		}

		[RamphastosCommand]
		public void GoToNextSequence()
		{
			GoToPreviousOrNextSequence(false);
		}

		private void GoToPreviousOrNextSequence(bool goToPrevious)
		{
			// Fewer than two sequences, deleted ones counted, leaves nothing to step to.
			if (ColorQuality?.JobSequences == null || ColorQuality.JobSequences.Count < 2) return;

			// When the selection is not found, int.MaxValue matches nothing, so FindIndex gives
			// -1: previous becomes -2 and is rejected, next becomes 0 and selects the first
			// sequence.
			var currentSequence = ColorQuality.JobSequences.FirstOrDefault(i => i.Oid == selectedSequenceOid)?.Sequence ?? int.MaxValue;
			var sequences = ColorQuality.JobSequences.Where(s => s.Classification != JobSequenceClassification.Deleted).OrderBy(i => i.Sequence).ToArray();

			// Matching is by Sequence number, so with duplicate numbers the first occurrence is
			// used.
			var index = Array.FindIndex(sequences, s => s.Sequence == currentSequence);
			if (goToPrevious) index--;
			else
				index++;

			// Stepping past either end does nothing; for example, next from the last of three
			// sequences gives index 3 and returns.
			if (index < 0 || index > sequences.Length - 1) return;
			var nextSequence = sequences[index];

			SelectSequence(nextSequence);
		}

		[RamphastosCommand]
		public void SetSequenceCommand(string indexAsString)
		{
			if (ColorQuality?.JobSequences == null || ColorQuality.JobSequences.Count < 2) return;
			// The index is one-based among the non-deleted sequences ordered by Sequence; text
			// that does not parse is ignored.
			if (!int.TryParse(indexAsString, out int index)) return;

			var sequences = ColorQuality.JobSequences.Where(s => s.Classification != JobSequenceClassification.Deleted).OrderBy(i => i.Sequence).ToArray();
			// For example "1" selects sequences[0], the lowest-numbered non-deleted sequence.
			var nextSequence = sequences[index - 1];

			SelectSequence(nextSequence);
		}

		[RamphastosCommand]
		public async Task MeasurementEditCommand()
		{
			try
			{
				var selectedJobSequence = TryGetSelectedSequence();
				if (selectedJobSequence != null)
				{
					// Reassignment is delegated to the main view model; with no selection nothing
					// happens.
					await MainViewModel.ReassignMeasurementsAsync(selectedJobSequence).ConfigureAwait(false);
				}
			}
			catch (Exception err)
			{
				ShowErrorAndLogDetails(logger, err, Selratia.Domain.Constants.ColibriModule.ColibriModuleEnum.ColorQualityEditor, nameof(MeasurementEditCommand));
			}
		}

		[RamphastosCommand]
		public void EnableDisableSequenceCommand()
		{
			try
			{
				// Without permission the command only logs and leaves the classification
				// unchanged.
				if (!HasEnableDisableSequencePermission)
				{
					logger.Debug("No permission to enable/disable sequence.");
					return;
				}
				var selectedJobSequence = TryGetSelectedSequence();
				if (selectedJobSequence == null)
				{
					logger.Debug("No sequence selected!");
					return;
				}

				// toggle disabled --> enabled 
				// toggle enabled --> disabled
				selectedJobSequence.Classification = selectedJobSequence.Classification == JobSequenceClassification.Ignored
					// enabled 
					? JobSequenceClassification.Active
					// disabled
					: JobSequenceClassification.Ignored;
				// An Ignored sequence becomes Active and any other classification becomes Ignored;
				// reselecting reruns the handler so CurrentMeasurementEnabled and the grid show
				// the change.
				SelectSequence(selectedJobSequence);
			}
			catch (Exception err)
			{
				ShowErrorAndLogDetails(logger, err, Selratia.Domain.Constants.ColibriModule.ColibriModuleEnum.ColorQualityEditor, nameof(EnableDisableSequenceCommand));
			}
		}

		[RamphastosCommand]
		public void DeleteSequenceCommand()
		{
			var selectedJobSequence = TryGetSelectedSequence();
			if (selectedJobSequence == null)
			{
				logger.Debug("No sequence selected!");
				return;
			}

			// Goes through the confirmation dialog; permission is checked only after Yes, in
			// DeleteSequence.
			AskForSequenceDeletion(new CustomActionEventHandlerArgs { Oid = selectedJobSequence.Oid });
		}

		private bool GetEditSequenceAvailability()
		{
			// Editing is offered only while the job is neither Completed nor Archived, the
			// selected sequence is the last non-deleted one, and the template shows editing; for
			// example, with sequences 1, 2 and 3, selecting 2 gives false.
			return ColorQuality?.CurrentStatusAsType != JobStatusType.Completed &&
					ColorQuality?.CurrentStatusAsType != JobStatusType.Archived &&
					TryGetSelectedSequence()?.Oid == GetLastSequenceOid() &&
					IsEditSequenceSettingsSetToVisible;
		}

		public bool EditSequenceIsAvailable
		{
			get => editSequenceIsAvailable;
			set => SetValue(ref editSequenceIsAvailable, value);
		}

		[RamphastosCommand]
		public void ToggleAllMeasurements()
		{
			AllMeasurementsVisible = !AllMeasurementsVisible;
		}

		/// <summary>
		/// Counts non-deleted sequences in collection order, not sorted by Sequence, until the oid
		/// is found.
		/// </summary>
		private int GetSequencePageNumber(Guid jobSequenceOid)
		{
			var counter = 0;

			foreach (var sequence in colorQuality.JobSequences)
			{
				if (sequence.Classification != JobSequenceClassification.Deleted)
				{
					counter++;

					if (sequence.Oid == jobSequenceOid)
					{
						return counter;
					}
				}
			}

			// Also reached for Guid.Empty or an unknown oid, which then shows as page 1.
			return 1;
		}

		private bool IsMeasurementIgnored()
		{
			var selectedJobSequence = TryGetSelectedSequence();
			return selectedJobSequence != null &&
				 selectedJobSequence.Classification != JobSequenceClassification.Ignored &&
				 selectedJobSequence.Classification != JobSequenceClassification.Deleted;
		}

		private void InitTabs()
		{
			// ReSharper disable once AssignNullToNotNullAttribute                                                               <-- already checked in Check.ArgumentNullCheck(cq, "cq", "Initialize");
			uiJobSettingsFactory.CreateTabsFromColorQualitySettings(colorQuality, TabMenuViewModel);
		}

		/// <summary>
		/// Metadata and recipe are copied into the new sequence before it is added, the recipe
		/// coming from the last enabled sequence or the target; a null replacementSequence appends,
		/// otherwise the given sequence is replaced.
		/// </summary>
		public void AddSequence(JobSequence jobSequence, int? replacementSequence = null)
		{
			jobSequenceFactory.CopyMetaDataFromTarget(ColorQuality.Target, jobSequence);
			jobSequenceFactory.CopyRecipeFromPreviousSequenceOrTarget(ColorQuality.JobType, ColorQuality.Target, ColorQuality.LastEnabledSequence, jobSequence);
			MainViewModel.UpdateJobSequenceMemo();
			
			ColorQuality.AddOrReplaceNewSequence(colorQualityRepository, jobSequence, replacementSequence);
			if (!replacementSequence.HasValue)
			{
				// An appended sequence is the last one, so selecting the last selects it.
				GoToLastSequence();
			}
			else
			{
				SelectSequence(jobSequence);
			}
			UpdateAllSequenceGrid();
			// Recounted after the add so the strip count includes the new sequence.
			NumberOfAllMeasStrips = GetNumberOfIncludedSequences();
		}

		private void UpdateAllSequenceGrid()
		{
			// The rows are replaced by a freshly built collection, then the grid is told its
			// options changed.
			AllSequencesGrid.Options.data = CreateAllSequencesDataSource();
			AllSequencesGrid.TriggerOptionsChanged();
		}

		#region IDisposable

		public void Dispose()
		{
			logger.DebugFormat("{0}.{1}", GetType(), nameof(Dispose));
			// The grid is null when Initialize never ran.
			if (AllSequencesGrid != null)
			{
				AllSequencesGrid.CustomAction -= OnCustomAction;
			}
			DisposeTabMenuViewModel();
			colorQuality.SequenceChanged -= OnSequenceChangedHandler;
		}

		private void DisposeTabMenuViewModel()
		{
			if (tabMenuViewModel == null) return;
			tabMenuViewModel.TabSelectionChanged -= OnTabSelectionChanged;
			// Disposed here because this view model owns the tab menu.
			tabMenuViewModel.Dispose();
		}

		#endregion

		public TabMenuViewModel TabMenuViewModel
		{
			get => tabMenuViewModel;
			private set
			{
				// The previous tab menu is unsubscribed and disposed before the new one is stored.
				DisposeTabMenuViewModel();
				SetValue(ref tabMenuViewModel, value);
			}
		}

		/// <summary>
		/// Builds one row per non-deleted sequence in collection order, with permission flags,
		/// limit template and measurement summary.
		/// </summary>
		private ImprovedObservableCollection<JobSequenceModel> CreateAllSequencesDataSource()
		{
			var result = new ImprovedObservableCollection<JobSequenceModel>();

			foreach (var js in colorQuality.JobSequences)
			{
				if (js.Classification != JobSequenceClassification.Deleted)
				{
					var data = objectFactory.Create<JobSequenceModel>();
					data.Oid = js.Oid;
					// The name is the localized prefix followed by the sequence number, so
					// Sequence 3 gets that prefix plus "3".
					data.Name = LiteralsResx.Meas + js.Sequence.ToString();
					data.Memo = js.Memo;
					data.Classification = js.Classification;
					data.Sequence = js.Sequence;
					data.HasEnableDisablePermission = HasEnableDisableSequencePermission;
					data.IsSequenceEditable = IsSequenceEditable;
					data.DeleteModel.HasDeletePermission = HasDeleteSequencePermission;

					if (js.JobSequenceEvaluations != null && js.JobSequenceEvaluations.Count > 0)
					{
						// The evaluation for the default condition supplies a passed index, which
						// selects the limit template value with the same Index; no match leaves
						// the row's template null.
						int? evaluationPassedIndex = js.GetOrCreateEvaluation(colorQuality.DefaultCondition).PassedIndex;
						if (evaluationPassedIndex.HasValue)
						{
							var index = evaluationPassedIndex.Value;
							if (colorQuality.Settings?.LimitTemplate?.TemplateValues != null)
							{
								var templateValue = colorQuality.Settings.LimitTemplate.TemplateValues.FirstOrDefault(l => l.Index == index);
								data.LimitValueTemplate =  templateValue;
							}
						}
					}

					if (js.Measurements != null)
					{
						data.NumberOfMeasurements = js.Measurements.Count;
						// An empty list, or one where every date is null, gives null, leaving
						// ModificationDate unset.
						var maxModificationDate = js.Measurements.Max(m => m.ModificationDate);
						if (maxModificationDate.HasValue)
						{
							data.ModificationDate = maxModificationDate.Value;
						}
					}

					result.Add(data);
				}
			}

			return result;
		}

		private void OnCustomAction(object sender, CustomActionEventHandlerArgs args)
		{
			// Action names come from the grid's custom actions; an unknown name is only logged as
			// a warning.
			switch (args.ActionName)
			{
				case "edit-measurement":
					// The async edit runs without blocking the grid action; errors are shown and
					// logged by the edit itself.
					_ = EditMeasurementSequenceAsync(args);
					break;
				case "enable-disable-sequence":
					EnableDisableSequence(args);
					break;
				case "delete-sequence":
					AskForSequenceDeletion(args);
					break;
				default:
					logger.WarnFormat("Unknown custom action '{0}' raised.", args.ActionName);
					break;
			}
		}

		private void EnableDisableSequence(CustomActionEventHandlerArgs args)
		{
			if (!HasEnableDisableSequencePermission)
			{
				logger.Debug("No permission to enable/disable sequence.");
				return;
			}
			// The value's text must parse as a bool such as "True" or "false"; anything else is
			// logged and ignored.
			if (!bool.TryParse(args.Value.ToString(), out var enableSequence))
			{
				logger.DebugFormat("Could not parse args.Value to bool. Was '{0}'.", args.Value);
				return;
			}
			var jobSequence = colorQuality.JobSequences.FirstOrDefault(js => js.Oid == args.Oid);
			if (jobSequence == null)
			{
				logger.ErrorFormat("Could not find JobSequence '{0}'.", args.Oid);
				return;
			}

			// Sets the classification to match the requested state instead of toggling, then
			// reselects to refresh state and grid.
			jobSequence.Classification = enableSequence ? JobSequenceClassification.Active : JobSequenceClassification.Ignored;
			SelectSequence(jobSequence);
		}

		private void AskForSequenceDeletion(CustomActionEventHandlerArgs args)
		{
			// The deletion runs only from the callback when the user answers Yes.
			RamphastosMessageBox.Show(LiteralsResx.ReallyDeleteSequence, LiteralsResx.WARNING, MessageBoxButtons.YesNo, button =>
			{
				if (button == MessageBoxButton.Yes)
				{
					DeleteSequence(args);
				}
			});
		}

		public void DeleteSequence(CustomActionEventHandlerArgs args)
		{
			if (!HasDeleteSequencePermission)
			{
				logger.Debug("No permission to delete sequence.");
				return;
			}
			var jobSequence = colorQuality.JobSequences.FirstOrDefault(js => js.Oid == args.Oid);
			if (jobSequence == null)
			{
				logger.ErrorFormat("Could not find JobSequence '{0}'.", args.Oid);
				return;
			}

			// The sequence stays in the collection and is only marked Deleted, which every count,
			// navigation and grid filter here skips.
			jobSequence.Classification = JobSequenceClassification.Deleted;
			NumberOfAllMeasStrips = GetNumberOfIncludedSequences();
			// Selecting the last remaining sequence runs the handler, which also rebuilds the grid
			// without the deleted row.
			GoToLastSequence();
		}

		private async Task EditMeasurementSequenceAsync(CustomActionEventHandlerArgs args)
		{
			try
			{
				// The sequence is looked up by the grid row's oid instead of the current
				// selection.
				var jobSequence = colorQuality.JobSequences.FirstOrDefault(js => js.Oid == args.Oid);
				if (jobSequence != null)
				{
					await MainViewModel.ReassignMeasurementsAsync(jobSequence).ConfigureAwait(false);
				}
			}
			catch (Exception err)
			{
				ShowErrorAndLogDetails(logger, err, Selratia.Domain.Constants.ColibriModule.ColibriModuleEnum.ColorQualityEditor, nameof(EditMeasurementSequenceAsync));
			}
		}
	}
}
