/*
 * Drives a measurement comparison widget. It holds two grids, one averaged row and one row per
 * input measurement, and two spectrum charts, one for over-white and one for over-black spectra.
 * The constructor only stores the injected chart data sources, contexts and chart view models.
 * Initialize must run next: it wires the charts, builds both grids with columns trimmed by its
 * flags, and creates the image point view model. Update rebuilds the grid data and chart spectra
 * from fresh models. Row removals and grid selections are not applied here but raised as events
 * carrying measurement Oids, while UpdateSelection pushes an outside selection back into the grid
 * and both charts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DataContext.DataSource;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Tuples;
using Selratia.Framework;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.SequentialGuids;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Widgets.MeasurementAssignment.Models;
using Selratia.Ui.Widgets.MeasurementAssignment.ViewModels;
using Selratia.Ui.Widgets.MeasurementsAveragingAssignment;
using Selratia.Ui.Widgets.MeasurementsComparison.Models;
using Selratia.Ui.Widgets.SpectrumChart.ViewModels;
using ObriLin.Core.Commands;
using static Selratia.Ui.Widgets.SpectrumChart.ViewModels.SpectrumChartViewModel;

namespace Selratia.Ui.Widgets.MeasurementsComparison.ViewModels
{
public class MeasurementsComparisonViewModel : ColibriViewModel, IDisposable
{
	private readonly IColibriLogger logger;
	private readonly MeasurementsComparisonGridOptionsProvider measurementsComparisonGridOptionsProvider;
	private readonly MeasurementAverageGridOptionsProvider measurementAverageGridOptionsProvider;
	private IObjectFactory objectFactory;
	private readonly IUserState userState;
	private GenericGridViewModel<MeasurementAverageTuple> measurementAverageGridViewModel;
	private bool displayMeasurementAverageGridViewModel;
	/// <summary>
	/// The last row set passed to Update, null until the first Update. CanRemoveWorst, RemoveWorst
	/// and the row and selection handlers read this field, not the grid options.
	/// </summary>
	private ImprovedObservableCollection<MeasurementsComparisonTuple> measurementsComparisonTuples;
	/// <summary>
	/// The row matched by the last UpdateSelection. The grid selection handler uses it to skip
	/// announcing a row that is already selected.
	/// </summary>
	private MeasurementsComparisonTuple selectedMeasurementComparisonTuple;
	private GenericGridViewModel<MeasurementsComparisonTuple> measurementsComparisonGridViewModel;
	private bool displayMeasurementsComparisonGridView;
	private ImageMeasurementPointViewModel imageMeasurementPointViewModel;
	/// <summary>
	/// One of the ids in WidgetSelectionOptionList. The setter forces it to the spectrum chart
	/// while no image is present.
	/// </summary>
	private int selectedWidgetId;
	private bool displayOverWhiteSpectrumChart;
	private SpectrumChartViewModel overWhiteSpectrumChartViewModel;
	private readonly SpectrumFromSpectrumModelDataSource overWhiteSpectrumChartDataSource;
	private readonly SpectrumFromSpectrumModelDataContext overWhiteSpectrumChartDataContext;
	private readonly ISpectrumChartSettingsModel overWhiteSpectrumChartSettings;
	/// <summary>
	/// Set once in Initialize. When false, the Opacity and Contrast columns are stripped from both
	/// grids and the over-black chart is hidden.
	/// </summary>
	private bool displayOverBlackResults;
	private bool displayOverBlackSpectrumChart;
	private SpectrumChartViewModel overBlackSpectrumChartViewModel;
	private readonly SpectrumFromSpectrumModelDataSource overBlackSpectrumChartDataSource;
	private readonly SpectrumFromSpectrumModelDataContext overBlackSpectrumChartDataContext;
	private readonly ISpectrumChartSettingsModel overBlackSpectrumChartSettings;

	/// <summary>
	/// Must run after construction and before Update, because Update writes into both grid view
	/// models this method creates. The flags are inverted on use: without a target, the delta
	/// columns leave the average grid; with averaging disabled, they leave the comparison grid.
	/// </summary>
	public void Initialize(
		bool aDisplayOverBlackResultsFlag,
		bool targetDefined,
		bool averagingEnabled,
		Dictionary<int, List<MeasurementPointModel>> pointsDict,
		List<ImageModel> imageModels,
		int selectedTargetId = -1
	) {
		// Stored before the grids are built because both Create methods read it to decide which
		// columns to remove.
		displayOverBlackResults = aDisplayOverBlackResultsFlag;
		DisplayOverWhiteSpectrumChart = true;
		DisplayOverBlackSpectrumChart = displayOverBlackResults;
		DisplayMeasurementsComparisonGridView = true;
		DisplayMeasurementAverageGridViewModel = true;

		this.InitializeOverWhiteSpectrumChartViewModel();
		this.InitializeOverBlackSpectrumChartViewModel();

		this.CreateMeasurementAverageGridViewModel(!targetDefined);
		this.CreateMeasurementsComparisonGridViewModel(!averagingEnabled);

		// A new instance is created through the object factory on each Initialize call. A
		// selectedTargetId of -1 is the default when no target is passed.
		ImageMeasurementPointViewModel = objectFactory.Create<ImageMeasurementPointViewModel>();
		ImageMeasurementPointViewModel.Initialize(pointsDict, imageModels, selectedTargetId);
		
		// Restores the widget the user last chose, falling back to the spectrum chart when there
		// are no UI settings. This runs after the image view model exists so that the setter's
		// HasImage check sees the new image state and can override the stored choice.
		SelectedWidgetId = userState.UiSettings?.AverageMeasuringWidgetId ?? (int)SelectedWidget.SpectrumChart;
	}

	/// <summary>
	/// Detaches the comparison grid handlers and disposes both chart view models and both data
	/// contexts. The data sources and the grid view models are not disposed here.
	/// </summary>
	public void Dispose() {
		DisposeMeasurementsComparisonDisposeGridViewModel();
		overWhiteSpectrumChartViewModel?.Dispose();
		overWhiteSpectrumChartDataContext.Dispose();
		overBlackSpectrumChartViewModel?.Dispose();
		overBlackSpectrumChartDataContext.Dispose();
	}

	/// <summary>
	/// Rebuilds everything on each call. The comparison grid and both spectrum lists are always
	/// replaced, even with empty ones. The average grid is only replaced when an averaged model is
	/// given; otherwise its previous data stays. The average spectrum is added first, so it
	/// precedes the individual measurements in each chart list. Example: an averaged model plus
	/// three inputs that all have over-white data yields four over-white spectra and three
	/// comparison rows.
	/// </summary>
	public void Update(
		IEnumerable<InputMeasurementModel> measurementAveragingModels,
		AveragedMeasurementModel averagedMeasurementModel
	) {
		ImprovedObservableCollection<MeasurementsComparisonTuple> tuples = new ImprovedObservableCollection<MeasurementsComparisonTuple>();
		List<SpectrumFromSpectrumModelDataSource.SpectrumModel> spectrumModelsOverWhite = new List<SpectrumFromSpectrumModelDataSource.SpectrumModel>();
		List<SpectrumFromSpectrumModelDataSource.SpectrumModel> spectrumModelsOverBlack = new List<SpectrumFromSpectrumModelDataSource.SpectrumModel>();
		// Passed to both SetSpectrum calls so each data source knows whether an average entry is
		// in its list.
		bool averagedMeasurementPresent = averagedMeasurementModel != null;
		if (averagedMeasurementPresent) {
			ImprovedObservableCollection<MeasurementAverageTuple> averagesTuples = new ImprovedObservableCollection<MeasurementAverageTuple>();
			AddMeasurementsAverageComparisonTuple(averagesTuples, averagedMeasurementModel);
			// Followed by TriggerOptionsChanged so that the grid view picks up the new data
			// collection.
			MeasurementAverageGridViewModel.Options.data = averagesTuples;

			MeasurementAverageGridViewModel.TriggerOptionsChanged();

			AddOverWhiteSpectrumModel(spectrumModelsOverWhite, averagedMeasurementModel);
			AddOverBlackSpectrumModel(spectrumModelsOverBlack, averagedMeasurementModel);
		}

		if (measurementAveragingModels != null) {
			foreach (InputMeasurementModel measurementAveragingModel in measurementAveragingModels) {
				AddMeasurementsComparisonTuples(tuples, measurementAveragingModel);

				AddOverWhiteSpectrumModel(spectrumModelsOverWhite, measurementAveragingModel);
				AddOverBlackSpectrumModel(spectrumModelsOverBlack, measurementAveragingModel);
			}
		}

		// Kept in the field as well, because the remove-worst logic and the row handlers read the
		// field rather than the grid options.
		measurementsComparisonTuples = tuples;
		MeasurementsComparisonGridViewModel.Options.data = tuples;
		MeasurementsComparisonGridViewModel.TriggerOptionsChanged();

		overWhiteSpectrumChartDataSource.SetSpectrum(spectrumModelsOverWhite, averagedMeasurementPresent);
		overBlackSpectrumChartDataSource.SetSpectrum(spectrumModelsOverBlack, averagedMeasurementPresent);
		
		// Must come after the field assignment above, since CanRemoveWorst reads
		// measurementsComparisonTuples.
		EnableDisableRemoveWorstButton();
	}

	/// <summary>
	/// Maps the averaged model onto the single row of the average grid, passing name, deltas, L, A,
	/// B, C, H, gloss, opacity and contrast in constructor order.
	/// </summary>
	private static void AddMeasurementsAverageComparisonTuple(
		ICollection<MeasurementAverageTuple> measurementAverageTuples,
		AveragedMeasurementModel model
    ) {
        measurementAverageTuples.Add(new MeasurementAverageTuple(
            model.Name,
            model.DeltaE,
            model.DeltaL,
            model.DeltaA,
            model.DeltaB,
            model.L, 
            model.A,
            model.B,
            model.C,
            model.H,
            model.Gloss,
            model.Opacity,
            model.Contrast
        ));
    }

	/// <summary>
	/// Builds one comparison row per input measurement. Both measurement Oids are carried so that a
	/// row can be tied back to its over-white and over-black measurements for selection and
	/// removal.
	/// </summary>
	private static void AddMeasurementsComparisonTuples(
		ICollection<MeasurementsComparisonTuple> measurementsComparisonTuples,
		InputMeasurementModel model
    ) {
        measurementsComparisonTuples.Add(new MeasurementsComparisonTuple(
            model.OverWhiteOid,
			model.OverBlackOid,
            model.Number,
            model.Outlier,
			model.DeltaE,
			model.DeltaL,
			model.DeltaA,
			model.DeltaB,
			model.L, 
            model.A,
            model.B,
            model.C,
            model.H,
            model.Gloss,
            model.Opacity,
            model.Contrast
        ));
    }

	/// <summary>
	/// The average spectrum gets a fresh sequential Guid on each call, so its id is not tied to any
	/// measurement Oid. Its label is the model name plus the over-white literal. Nothing is added
	/// when the model has no over-white data.
	/// </summary>
	private static void AddOverWhiteSpectrumModel(
        ICollection<SpectrumFromSpectrumModelDataSource.SpectrumModel> spectrumModels,
        AveragedMeasurementModel model
    ) {
		if (model.OverWhiteSpectraData != null) {
			SpectrumFromSpectrumModelDataSource.SpectrumModel aModel =
				new SpectrumFromSpectrumModelDataSource.SpectrumModel(
					SequentialGuidCreator.NewGuid(),
					model.Name + " " + LiteralsResx.OVER_WHITE,
					model.OverWhiteSpectraData,
					SpectrumFromSpectrumModelDataSource.SpectrumType.Average
				);
			spectrumModels.Add(aModel);
		}
	}

	/// <summary>
	/// Same as the over-white average overload, but reads the over-black data and uses the
	/// over-black label.
	/// </summary>
	private static void AddOverBlackSpectrumModel(
        ICollection<SpectrumFromSpectrumModelDataSource.SpectrumModel> spectrumModels,
        AveragedMeasurementModel model
    ) {
		if (model.OverBlackSpectraData != null) {
			SpectrumFromSpectrumModelDataSource.SpectrumModel aModel =
				new SpectrumFromSpectrumModelDataSource.SpectrumModel(
					SequentialGuidCreator.NewGuid(),
					model.Name + " " + LiteralsResx.OVER_BLACK,
					model.OverBlackSpectraData,
					SpectrumFromSpectrumModelDataSource.SpectrumType.Average
				);
			spectrumModels.Add(aModel);
		}
	}

	/// <summary>
	/// A measurement spectrum reuses the measurement's OverWhiteOid as its id, which lets
	/// UpdateSelection highlight the curve by setting SelectedItem to that Oid. The label puts the
	/// literal first and then the number, so number 2 gives the over-white literal followed by "
	/// 2".
	/// </summary>
	private static void AddOverWhiteSpectrumModel(
		ICollection<SpectrumFromSpectrumModelDataSource.SpectrumModel> spectrumModels,
		InputMeasurementModel model
    ) {
		if (model.OverWhiteSpectraData != null) {
			SpectrumFromSpectrumModelDataSource.SpectrumModel aModel =
				new SpectrumFromSpectrumModelDataSource.SpectrumModel(
					model.OverWhiteOid,
					LiteralsResx.OVER_WHITE + " " + model.Number,
					model.OverWhiteSpectraData,
					SpectrumFromSpectrumModelDataSource.SpectrumType.Measurement
				);
			spectrumModels.Add(aModel);
		}
	}

	/// <summary>
	/// The over-black counterpart of the overload above. It is keyed by OverBlackOid, so the
	/// over-black chart highlights by that Oid.
	/// </summary>
	private static void AddOverBlackSpectrumModel(
		ICollection<SpectrumFromSpectrumModelDataSource.SpectrumModel> spectrumModels,
		InputMeasurementModel model 
    ) {
		if (model.OverBlackSpectraData != null) {
			SpectrumFromSpectrumModelDataSource.SpectrumModel aModel =
				new SpectrumFromSpectrumModelDataSource.SpectrumModel(
					model.OverBlackOid,
					LiteralsResx.OVER_BLACK + " " + model.Number,
					model.OverBlackSpectraData,
					SpectrumFromSpectrumModelDataSource.SpectrumType.Measurement
				);
			spectrumModels.Add(aModel);
		}
	}

	/// <summary>
	/// Mirrors an outside selection into this widget. A null or empty Guid clears the grid
	/// selection and the highlighted item in both charts. Otherwise it finds the row whose
	/// over-white or over-black Oid matches and points each chart at that row's Oid for its own
	/// side. So selecting an over-black measurement also highlights the over-white curve of the
	/// same row.
	/// </summary>
	public void UpdateSelection(Guid? selectedOid) {
		if(!selectedOid.HasValue || selectedOid == Guid.Empty) {
			selectedMeasurementComparisonTuple = null;
			this.overWhiteSpectrumChartDataContext.SelectedItem = Guid.Empty;
			this.overBlackSpectrumChartDataContext.SelectedItem = Guid.Empty;
			this.MeasurementsComparisonGridViewModel.UpdateViewWithSelections(
				null,
				new List<MeasurementsComparisonTuple>()
			);
			return;
		}
		// Searches the grid's data, which Update sets to the same collection as
		// measurementsComparisonTuples. Before any Update, this is the empty collection given when
		// the grid was created.
		MeasurementsComparisonTuple matchingMeasurementsComparisonTuple = this.MeasurementsComparisonGridViewModel.Options.data
            .FirstOrDefault(elem => (
				(elem.OverWhiteOid == selectedOid) || (elem.OverBlackOid == selectedOid)
			));
		// An unknown Oid is logged and then handled exactly like a cleared selection.
		if(matchingMeasurementsComparisonTuple==null) {
			logger.ErrorFormat(
				" selectMeasurementsComparisonTuple  not found for selected oid {0}",
				selectedOid
			);
			selectedMeasurementComparisonTuple = null;
			this.overWhiteSpectrumChartDataContext.SelectedItem = Guid.Empty;
			this.overBlackSpectrumChartDataContext.SelectedItem = Guid.Empty;
			this.MeasurementsComparisonGridViewModel.UpdateViewWithSelections(
				null,
				new List<MeasurementsComparisonTuple>()
			);
			return;
		}
		
		selectedMeasurementComparisonTuple = matchingMeasurementsComparisonTuple;

        // A side with no measurement gets Guid.Empty, the same value used above to clear a chart
        // selection.
        this.overWhiteSpectrumChartDataContext.SelectedItem = matchingMeasurementsComparisonTuple.OverWhiteOid ?? Guid.Empty;
        this.overBlackSpectrumChartDataContext.SelectedItem = matchingMeasurementsComparisonTuple.OverBlackOid ?? Guid.Empty;

        this.MeasurementsComparisonGridViewModel.UpdateViewWithSelections(
            null,
            new List<MeasurementsComparisonTuple>(){matchingMeasurementsComparisonTuple}
        );
    }


    public GenericGridViewModel<MeasurementAverageTuple> MeasurementAverageGridViewModel {
		get => measurementAverageGridViewModel;
		private set => SetValue(ref measurementAverageGridViewModel, value, nameof(this.MeasurementAverageGridViewModel));
	}

	public bool DisplayMeasurementAverageGridViewModel {
		get => displayMeasurementAverageGridViewModel;
		private set => this.SetValue(ref displayMeasurementAverageGridViewModel, value, nameof(this.DisplayMeasurementAverageGridViewModel));
	}

	/// <summary>
	/// Builds the average grid from the provider's options with an empty data collection, which
	/// Update later replaces. Columns are removed from the options before the GenericGridViewModel
	/// is created from them.
	/// </summary>
	private void CreateMeasurementAverageGridViewModel(
		bool removeDeltaValueInMeasurementsAverageGridViewModel
	) {
		GridOptions<MeasurementAverageTuple> gridOptions = this.measurementAverageGridOptionsProvider.GetGridOptions(
			new ImprovedObservableCollection<MeasurementAverageTuple>()
		);
		
		if (!this.displayOverBlackResults) {
			this.RemoveMeasurementAverageGridColumnsRelatedToOverBlackMeasurements(gridOptions);
		}

		if (removeDeltaValueInMeasurementsAverageGridViewModel) {
			// Reuses the comparison grid's delta remover. It matches columns only by field name
			// string, so it applies to any options whose delta columns use those names.
			this.RemoveDeltaValueGridColumnsInComparisonGridViewModel(gridOptions);
		}

		MeasurementAverageGridViewModel = new GenericGridViewModel<MeasurementAverageTuple>(gridOptions);
	}

	/// <summary>
	/// Collects the matches first and removes them afterwards, so columnDefs is not changed while
	/// the loop is enumerating it.
	/// </summary>
	private void RemoveMeasurementAverageGridColumnsRelatedToOverBlackMeasurements(IGridOptions gridOptions) {
		//2 instances might have to be removed Opacity and Contrast
		List<ColumnDefiniton> columnsToRemove = new List<ColumnDefiniton>();
		foreach (ColumnDefiniton aColumnDefintion in gridOptions.columnDefs) {
			if (aColumnDefintion.field.Equals(nameof(MeasurementAverageTuple.Contrast)) ||
			    aColumnDefintion.field.Equals(nameof(MeasurementAverageTuple.Opacity))) {
				columnsToRemove.Add(aColumnDefintion);
			}
		}

		foreach (ColumnDefiniton aColumnToRemove in columnsToRemove) {
			gridOptions.columnDefs.Remove(aColumnToRemove);
		}
	}

	public GenericGridViewModel<MeasurementsComparisonTuple> MeasurementsComparisonGridViewModel {
		get => measurementsComparisonGridViewModel;
		private set => SetValue(ref measurementsComparisonGridViewModel, value, nameof(this.MeasurementsComparisonGridViewModel));
	}

	public bool DisplayMeasurementsComparisonGridView {
		get => displayMeasurementsComparisonGridView;
		private set => this.SetValue(ref displayMeasurementsComparisonGridView, value, nameof(this.DisplayMeasurementsComparisonGridView));
	}

	/// <summary>
	/// Works like the average grid builder, but first unhooks the handlers from any previous
	/// comparison grid view model. It then subscribes CustomAction for the row buttons and
	/// SelectionChanged on the new one.
	/// </summary>
	private void CreateMeasurementsComparisonGridViewModel(bool removeDeltaValueInMeasurementsComparisonGridView) {
		GridOptions<MeasurementsComparisonTuple> gridOptions = this.measurementsComparisonGridOptionsProvider.GetGridOptions(
			new ImprovedObservableCollection<MeasurementsComparisonTuple>()
		);

		if (!this.displayOverBlackResults) {
			this.RemoveMeasurementsComparisonGridColumnsRelatedToOverBlackMeasurementsInComparisonGridViewModel(gridOptions);
		}

		if (removeDeltaValueInMeasurementsComparisonGridView) {
			this.RemoveDeltaValueGridColumnsInComparisonGridViewModel(gridOptions);
		}

		// Unsubscribing before the replacement stops the old grid view model from still calling
		// into this instance.
		this.DisposeMeasurementsComparisonDisposeGridViewModel();
        MeasurementsComparisonGridViewModel = new GenericGridViewModel<MeasurementsComparisonTuple>(gridOptions);
        MeasurementsComparisonGridViewModel.CustomAction += this.OnMeasurementsComparisonGridViewCustomAction;
        MeasurementsComparisonGridViewModel.SelectionChanged += this.OnMeasurementsComparisonGridViewSelectionChanged;
    }

	/// <summary>
	/// Switches the header template of the column named Oid between the enabled and disabled
	/// remove-worst button. TriggerColumnsDefinitionChanged is raised only when the template
	/// actually changes, not on every Update. Returns without change when there is no grid, no
	/// options or no such column.
	/// </summary>
	private void EnableDisableRemoveWorstButton() {
        var removeColumn = MeasurementsComparisonGridViewModel?.Options?.columnDefs
            .FirstOrDefault(c => c.name.Equals("Oid"));

        if (removeColumn == null) return;

        if (CanRemoveWorst()) {
            const string enabledTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/removeWorstButtonCell.html";
            if (removeColumn.headerCellTemplate != enabledTemplate) {
                removeColumn.headerCellTemplate = enabledTemplate;
                MeasurementsComparisonGridViewModel.TriggerColumnsDefinitionChanged();
            }
        }
        else {
            const string disabledTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/removeWorstDisabledButtonCell.html";
            if (removeColumn.headerCellTemplate != disabledTemplate) {
                removeColumn.headerCellTemplate = disabledTemplate;
                MeasurementsComparisonGridViewModel.TriggerColumnsDefinitionChanged();
            }
        }
    }

    /// <summary>
    /// Removal candidates are rows with DeltaE of at least 0.1. A null DeltaE fails the lifted
    /// comparison, so such rows are excluded. Returns null before the first Update.
    /// </summary>
    private IEnumerable<MeasurementsComparisonTuple> GetWorstMeasurementsComparisonTuples() {
		IEnumerable<MeasurementsComparisonTuple> result = this.measurementsComparisonTuples?
			.Where( (m) => m.DeltaE >= 0.1 )
			.ToList();
		
		return result;
    }

    /// <summary>
    /// Requires at least three rows that have a DeltaE, and at least one of them at or above 0.1.
    /// Example: DeltaE values 0.05, 0.2, null and 0.08 give three non-null values, and 0.2
    /// qualifies, so the result is true. Drop the 0.08 row and only two remain, so the result is
    /// false.
    /// </summary>
    public bool CanRemoveWorst() {
        if(this.measurementsComparisonTuples == null || !this.measurementsComparisonTuples.Any()) {
			return false;
		}

		int countMeasurementsWithDeltaE = this.measurementsComparisonTuples
			.Count( (m) => m.DeltaE != null	);

		bool result = (
			(countMeasurementsWithDeltaE >= 3) && 
			this.GetWorstMeasurementsComparisonTuples().Any()
		);
		return result;
    }

	/// <summary>
	/// Picks the candidate with the largest DeltaE. Aggregate keeps the current maximum unless a
	/// later row is strictly greater, so on a tie the earlier row wins. Removal is only requested
	/// through the event; the rows held here change only when Update is called again.
	/// </summary>
	public void RemoveWorst() {
		if(!this.CanRemoveWorst()) {
			return;
		}

		MeasurementsComparisonTuple maxMeasurementsComparisonTuple = this.GetWorstMeasurementsComparisonTuples()
            .Aggregate((currentMax, m) => m.DeltaE > currentMax.DeltaE ? m : currentMax);
		
		if(maxMeasurementsComparisonTuple == null) {
			logger.ErrorFormat(
				"RemoveWorst found no max in measurementsComparisonTuples {0}",
				this.measurementsComparisonTuples
			);
			return;
		}

		Remove(maxMeasurementsComparisonTuple.OverWhiteOid, maxMeasurementsComparisonTuple.OverBlackOid);
	}

	/// <summary>
	/// The comparison grid version of the over-black column remover, keyed on the Contrast and
	/// Opacity field names of the comparison tuple.
	/// </summary>
	private void RemoveMeasurementsComparisonGridColumnsRelatedToOverBlackMeasurementsInComparisonGridViewModel(IGridOptions gridOptions) {
		//2 instances might have to be removed Opacity and Contrast
		List<ColumnDefiniton> columnsToRemove = new List<ColumnDefiniton>();
		foreach (ColumnDefiniton aColumnDefintion in gridOptions.columnDefs) {
			if (aColumnDefintion.field.Equals(nameof(MeasurementsComparisonTuple.Contrast)) ||
			    aColumnDefintion.field.Equals(nameof(MeasurementsComparisonTuple.Opacity))) {
				columnsToRemove.Add(aColumnDefintion);
			}
		}

		foreach (ColumnDefiniton aColumnToRemove in columnsToRemove) {
			gridOptions.columnDefs.Remove(aColumnToRemove);
		}
	}

	private void RemoveDeltaValueGridColumnsInComparisonGridViewModel(IGridOptions gridOptions) {
		//all 4 instances have to be removed: DeltaA DeltaB DeltaE DeltaL
		List<ColumnDefiniton> columnsToRemove = new List<ColumnDefiniton>();
		foreach (ColumnDefiniton aColumnDefintion in gridOptions.columnDefs) {
			if (aColumnDefintion.field.Equals(nameof(MeasurementsComparisonTuple.DeltaA)) ||
			    aColumnDefintion.field.Equals(nameof(MeasurementsComparisonTuple.DeltaB)) ||
			    aColumnDefintion.field.Equals(nameof(MeasurementsComparisonTuple.DeltaE)) ||
			    aColumnDefintion.field.Equals(nameof(MeasurementsComparisonTuple.DeltaL))) {
				columnsToRemove.Add(aColumnDefintion);
			}
		}

		foreach (ColumnDefiniton aColumnToRemove in columnsToRemove) {
			gridOptions.columnDefs.Remove(aColumnToRemove);
		}
	}

    /// <summary>
    /// Only detaches the two handlers; the grid view model itself is not disposed. Returns early
    /// when no grid exists yet, as on the first CreateMeasurementsComparisonGridViewModel call.
    /// </summary>
    private void DisposeMeasurementsComparisonDisposeGridViewModel() {
        if (this.MeasurementsComparisonGridViewModel == null) {
            return;
		}
        this.MeasurementsComparisonGridViewModel.CustomAction -= this.OnMeasurementsComparisonGridViewCustomAction;
        this.MeasurementsComparisonGridViewModel.SelectionChanged -= this.OnMeasurementsComparisonGridViewSelectionChanged;
    }

	/// <summary>
	/// Dispatches grid button clicks by action name. "remove-button" uses the row Oid from the
	/// args, "remove-worst-button" ignores it, and any other name does nothing.
	/// </summary>
	private void OnMeasurementsComparisonGridViewCustomAction(
		object sender,
		CustomActionEventHandlerArgs args
	) {
		switch(args.ActionName) {
			case "remove-button": {
				this.RemoveComparisonGridViewRow(args.Oid);
				break;
			}
			case "remove-worst-button": {
				this.RemoveWorst();
				break;
			}
		}
	}

	/// <summary>
	/// Finds the clicked row by its own Oid, not by its measurement Oids, then requests removal of
	/// both of its measurements.
	/// </summary>
	private void RemoveComparisonGridViewRow(Guid rowOid) {
		MeasurementsComparisonTuple matchingRow = this.measurementsComparisonTuples
			.FirstOrDefault(m => m.Oid == rowOid);
		if(matchingRow == null) {
			logger.ErrorFormat(" RemoveRow invalid rowOid {0}", rowOid);
			return;	
		}
		logger.DebugFormat(" RemoveRow {0}", matchingRow);
		Remove(matchingRow.OverWhiteOid, matchingRow.OverBlackOid);
	}

	/// <summary>
	/// Puts whichever of the two measurement Oids exist into one event, so the over-white and
	/// over-black measurements of a row are removed together. A row with neither Oid is logged and
	/// raises nothing.
	/// </summary>
	private void Remove(Guid? overWhiteOid, Guid? overBlackOid) {
        List<Guid> oids = new List<Guid>();
        if (overWhiteOid.HasValue) {
			oids.Add(overWhiteOid.Value);
		}
        if (overBlackOid.HasValue) {
			oids.Add(overBlackOid.Value);
		}
		if(!oids.Any()) {
			logger.ErrorFormat(
				" RemoveRow measurements list is empty for overWhiteOid {0} and overBlackOid {1}",
				overWhiteOid,
				overBlackOid
			);
			return;
		}
		MeasurementsListEventArgs eventArgs = new MeasurementsListEventArgs(oids);
		MeasurementsMustBeRemoved?.Invoke(this, eventArgs);
	}

	/// <summary>
	/// Turns a grid selection into a single measurement Oid for listeners. An empty or null
	/// selection raises null, and only the first selected Oid is used. The over-white Oid is
	/// preferred; the over-black one is sent only when the over-white Oid is null or Guid.Empty.
	/// </summary>
	private void OnMeasurementsComparisonGridViewSelectionChanged(object sender, SelectionChangedEventArgs args) {
        IList<Guid> oids = args.SelectedItemdOids;
        if(null == oids  || 1>oids.Count) {
			MeasurementMustBeSelected?.Invoke(this, null);
			return;	
		}

		//If new selected measurementsComparisonTuple equals current Oid measurements shouldn't be selected again
		if(selectedMeasurementComparisonTuple != null && 
			selectedMeasurementComparisonTuple.Oid == oids[0]) {
				return;
		}

		MeasurementsComparisonTuple item = this.measurementsComparisonTuples.FirstOrDefault(m => m.Oid == oids[0]);
		if(null == item) {
			logger.ErrorFormat(
				"cannot find oid {0} ",
				oids[0]
			);
			return;
		}

		if(item.OverWhiteOid != null &&
			Guid.Empty != item.OverWhiteOid
		) {
			MeasurementMustBeSelected?.Invoke(this, item.OverWhiteOid);
			return;
		}
		MeasurementMustBeSelected?.Invoke(this, item.OverBlackOid);
	}
	
	/// <summary>
	/// False until Initialize has created the image point view model.
	/// </summary>
	public bool HasImage => this.ImageMeasurementPointViewModel?.HasImage ?? false;

    public ImageMeasurementPointViewModel ImageMeasurementPointViewModel {
		get => imageMeasurementPointViewModel;
		private set => this.SetValue(ref imageMeasurementPointViewModel, value, nameof(this.ImageMeasurementPointViewModel));
	}

	/// <summary>
	/// When there is no image, the setter ignores the requested id and stores the spectrum chart
	/// id, so the image view can only be chosen once an image exists.
	/// </summary>
	public int SelectedWidgetId {
		get => selectedWidgetId;
		set {
			if (!HasImage) {
				SetValue(ref selectedWidgetId, (int)SelectedWidget.SpectrumChart, nameof(SelectedWidgetId));
				return;
			}
			SetValue(ref selectedWidgetId, value, nameof(this.SelectedWidgetId));
		}
	}

	[RamphastosCommand]
	public void UpdateSelectedWidgetIdCommand(int index) {
		SelectedWidgetId = index;
		if (userState?.UiSettings != null) {
			userState.UiSettings.AverageMeasuringWidgetId = index;
		}
	}

	public bool DisplayOverWhiteSpectrumChart {
		get => displayOverWhiteSpectrumChart;
		private set => SetValue(ref displayOverWhiteSpectrumChart, value, nameof(this.DisplayOverWhiteSpectrumChart));
	}

	public SpectrumChartViewModel OverWhiteSpectrumChartViewModel {
			get => overWhiteSpectrumChartViewModel;
			private set => SetValue(ref overWhiteSpectrumChartViewModel, value, nameof(this.OverWhiteSpectrumChartViewModel));
	}

	/// <summary>
	/// The order matters: the data source is initialized before the context that wraps it, and the
	/// chart receives its context before its settings-driven Initialize. This uses the chart view
	/// model injected in the constructor.
	/// </summary>
	private void InitializeOverWhiteSpectrumChartViewModel() {
		this.overWhiteSpectrumChartDataSource.Initialize();
		this.overWhiteSpectrumChartDataContext.Initialize(this.overWhiteSpectrumChartDataSource);
		this.OverWhiteSpectrumChartViewModel.SetContext(this.overWhiteSpectrumChartDataContext, this.overWhiteSpectrumChartDataSource);
		this.OverWhiteSpectrumChartViewModel.Initialize(this.overWhiteSpectrumChartSettings);
	}

	public bool DisplayOverBlackSpectrumChart {
		get => displayOverBlackSpectrumChart;
		private set => SetValue(ref displayOverBlackSpectrumChart, value, nameof(this.DisplayOverBlackSpectrumChart));
	}

	public SpectrumChartViewModel OverBlackSpectrumChartViewModel {
			get => overBlackSpectrumChartViewModel;
			private set => SetValue(ref overBlackSpectrumChartViewModel, value, nameof(this.OverBlackSpectrumChartViewModel));
	}

	/// <summary>
	/// The same sequence for the over-black chart. It runs even when over-black results are hidden;
	/// only DisplayOverBlackSpectrumChart differs.
	/// </summary>
	private void InitializeOverBlackSpectrumChartViewModel() {
		this.overBlackSpectrumChartDataSource.Initialize();
		this.overBlackSpectrumChartDataContext.Initialize(this.overBlackSpectrumChartDataSource);
		this.OverBlackSpectrumChartViewModel.SetContext(this.overBlackSpectrumChartDataContext, this.overBlackSpectrumChartDataSource);
		this.OverBlackSpectrumChartViewModel.Initialize(this.overBlackSpectrumChartSettings);
	}

	/// <summary>
	/// Raised with the Oids of the measurements to delete. This class never removes rows itself.
	/// </summary>
	public event RemoveMeasurementEventHandler MeasurementsMustBeRemoved;
	/// <summary>
	/// Raised with one measurement Oid, or with null to clear the selection.
	/// </summary>
	public event SelectionChangedEventHandler MeasurementMustBeSelected;
	
	/// <summary>
	/// Only stores dependencies; nothing is wired until Initialize. Both charts receive the same
	/// settings object from the widget settings, or null when there are no widget settings.
	/// </summary>
	public MeasurementsComparisonViewModel(IUserState userState,
    SpectrumFromSpectrumModelDataSource overWhiteSpectrumChartDataSource,
	SpectrumFromSpectrumModelDataContext overWhiteSpectrumChartDataContext,
	SpectrumChartViewModel overWhiteSpectrumChartViewModel,
    SpectrumFromSpectrumModelDataSource overBlackSpectrumChartDataSource,
	SpectrumFromSpectrumModelDataContext overBlackSpectrumChartDataContext,
	SpectrumChartViewModel overBlackSpectrumChartViewModel,
	IColibriLogger logger,
	MeasurementsComparisonGridOptionsProvider measurementsComparisonGridOptionsProvider,
	MeasurementAverageGridOptionsProvider measurementAverageGridOptionsProvider,
	IObjectFactory objectFactory
	) {
		this.WatchPropertyChanges = false;
		this.objectFactory = objectFactory;
		this.userState = userState;
		
		this.overWhiteSpectrumChartDataSource = overWhiteSpectrumChartDataSource;
		this.overWhiteSpectrumChartDataContext = overWhiteSpectrumChartDataContext;
		this.OverWhiteSpectrumChartViewModel = overWhiteSpectrumChartViewModel;

		this.overBlackSpectrumChartDataSource = overBlackSpectrumChartDataSource;
		this.overBlackSpectrumChartDataContext = overBlackSpectrumChartDataContext;
		this.OverBlackSpectrumChartViewModel = overBlackSpectrumChartViewModel;
		
		this.logger = logger;
		this.measurementsComparisonGridOptionsProvider = (
			measurementsComparisonGridOptionsProvider
		);
		this.measurementAverageGridOptionsProvider = (
			measurementAverageGridOptionsProvider
		);
		
		this.overWhiteSpectrumChartSettings = userState.WidgetSettings?.SpectrumChartSettingsForMeasurementsComparison;
		this.overBlackSpectrumChartSettings = userState.WidgetSettings?.SpectrumChartSettingsForMeasurementsComparison;
	}


	/// <summary>
	/// The choices offered for SelectedWidgetId: the spectrum chart and the image measurement
	/// points, each paired with its localized label.
	/// </summary>
	public List<Tuple<int, string>> WidgetSelectionOptionList = new List<Tuple<int, string>>() {
        new Tuple<int, string>((int)SelectedWidget.SpectrumChart, LiteralsResx.SpectrumChart),
        new Tuple<int, string>((int)SelectedWidget.ImageMeasurementPoint, LiteralsResx.ImageMeasurementPoints)
    };

    public delegate void RemoveMeasurementEventHandler(object sender, MeasurementsListEventArgs e);

	/// <summary>
	/// The nullable Guid payload lets null signal a cleared selection.
	/// </summary>
	public delegate void SelectionChangedEventHandler(
		object sender,
		Guid? e
	);
}
}
