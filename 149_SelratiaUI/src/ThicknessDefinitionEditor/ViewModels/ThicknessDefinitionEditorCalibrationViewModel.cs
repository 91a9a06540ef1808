/*
 * Drives a modal dialog that calibrates a thickness definition's relative thickness against a
 * measured or library spectrum. SetDataAsync loads the definition and two colorant sets, then
 * fills the calibration-sample, vehicle-ingredient, substrate and spectrum-condition lists,
 * restoring earlier choices from the user-state editor settings. Changing the calibration sample,
 * vehicle, amount, viscosity, total, ink display type or weight mode rebuilds a two-row sample
 * through CreateSampleFromIngredient and the ink formulation service. A spectrum from a chosen
 * library sample or from averaged spectrometer readings starts ReCalcThicknessAsync, which runs in
 * the background one call at a time and writes its result into the thickness definition.
 */
using System.Collections.Concurrent;
using Selratia.Auth.Abstractions;
using Selratia.Compute.Abstractions;
using Selratia.Domain;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Exceptions;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Services;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Spectrometer.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;
using Selratia.Ui.Factory;
using Selratia.Localization.Abstractions;
using ObriLin.Core.Commands;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.ThicknessDefinitionEditor.ViewModels;

/// <summary>
/// Acts as a modal dialog view model and supplies its window title through TryGetName; the
/// spectrometer hook MeasurementReceived is overridden to feed the averaging dialog.
/// </summary>
public class ThicknessDefinitionEditorCalibrationViewModel : ColibriViewModel, IModalDialogViewModel, IWindowName
{
    private readonly IColibriLogger logger;
    private readonly IConversion conversion;
    private readonly IColorCoordinateCalculator colorCoordinateCalculator;
    private readonly IThicknessDefinitionService thicknessDefinitionService;
    private readonly ILibraryUiService libraryUiService;
    private readonly IDataBrowserBizService dataBrowserBizService;
    private readonly ISolidRecipeFactory solidRecipeFactory;
    private readonly ISampleFactory sampleFactory;
    private readonly IFormulationParametersFactory formulationParametersFactory;
    private readonly IFormulationService formulationService;
    private readonly IInkFormulationService inkFormulationService;
    /// <summary>
    /// Supplies the default illuminant and observer used for the color preview and for the
    /// averaging view model.
    /// </summary>
    private readonly IColibriStatusPoco colibriStatusPoco;
    private readonly IObjectFactory objectFactory;
    private readonly ISpectrumConditionFactory spectrumConditionFactory;
    private readonly IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;
    private readonly IDateTimeAdapter dateTimeAdapter;
    private readonly SolidRecipeSelectionDropDownUiElementFactory solidRecipeSelectionDropDownUiElementFactory;
    /// <summary>
    /// Built in the constructor over ProgressInfoHandler and handed to every ink formulation call,
    /// so warnings reported during those calculations end up in Warning.
    /// </summary>
    private readonly IProgress<ProgressInformation> progress;
    private const int CalculatingSemaphoreCount = 1;
    /// <summary>
    /// A single slot, so ReCalcThicknessAsync runs one recalculation at a time; further calls wait
    /// in turn rather than being dropped.
    /// </summary>
    private readonly SemaphoreSlim calculatingSemaphore = new(CalculatingSemaphoreCount, CalculatingSemaphoreCount);
    /// <summary>
    /// Replaced, and the old instance disposed, each time a new averaging session starts in
    /// TryToAverage.
    /// </summary>
    private TargetOrSubstrateAveragingViewModel? targetOrSubstrateAveragingViewModel;
    /// <summary>
    /// Feeds the drop-downs, the viscosity flag, the binder lookup, the default thickness and the
    /// formulation parameters; most calculation paths dereference it without a null check, so they
    /// need SetDataAsync to have run with full data first.
    /// </summary>
    private ColorantSet? colorantSetWithCalibrationSamples;
    /// <summary>
    /// Used for the partial formulation, the default viscosity and unit, and as the colorant set
    /// passed to the relative thickness calculation.
    /// </summary>
    private ColorantSet? colorantSetWithoutCalibrationSamples;
    private Guid selectedSubstrateOid;
    /// <summary>
    /// Null means "not entered"; the Viscosity getter then falls back to the colorant set's
    /// default.
    /// </summary>
    private double? viscosity;
    /// <summary>
    /// Null means "not entered"; the TotalAmount getter then reads as 100.
    /// </summary>
    private double? totalAmount;
    private INK_DISPLAY_TYPE? inkDisplayType;

    public readonly IReadOnlyCollection<InkDisplayTypeSafe> InkDisplayTypes =
    [
        InkDisplayTypeSafe.PrintReadyInk,
        InkDisplayTypeSafe.HeavyInk
    ];

    public readonly IReadOnlyCollection<WeightMode> WeightModes =
        WeightMode.WeightModesForIndustry(IndustryTypeSafe.Inks);
    private WeightMode.WeightModeEnum weightModeEnum;
    /// <summary>
    /// Holds the Sample objects in the same order as CalibrationSamples, so the
    /// CalibrationSampleOid setter can find the Sample behind a drop-down entry by Oid.
    /// </summary>
    private readonly ImprovedObservableCollection<Sample> allCalibrationSamples = [];
    private string? warning;
    private ImprovedObservableCollection<Substrate> substrates;
    private ThicknessDefinition? thicknessDefinition;
    private Guid selectedSpectrumConditionOid;
    private ImprovedObservableCollection<SpectrumCondition> spectrumConditions = [];
    private ImprovedObservableCollection<SolidRecipeSelectionDropDownUiElement> calibrationSamples = [];
    private Guid calibrationSampleOid;
    /// <summary>
    /// Guid.Empty means no vehicle is chosen, in which case CreateSampleFromIngredient returns null
    /// and SelectedSample is cleared.
    /// </summary>
    private Guid selectedIngredientOid = Guid.Empty;
    private ImprovedObservableCollection<SolidRecipeSelectionDropDownUiElement> ingredientsForSelection = [];
    private double? ingredientAmount;
    private SolidRecipeSelectionDropDownUiElement? selectedItem;
    private bool onlyRecommended = true;
    private Sample? selectedSample;
    /// <summary>
    /// The field is written directly where the preview must not be recomputed; the MeasuredSpectrum
    /// property is used where it must.
    /// </summary>
    private double[]? measuredSpectrum;
    private string? measurementColorPreview = null!;
    private string thicknessDefinitionUnitDisplayString = null!;
    private string colorantSetDefaultThicknessUnitDisplayString = null!;
    private double colorantSetDefaultThicknessInUserUnits;
    private RamphastosVoidCommand? selectSampleCommand;
	private RamphastosVoidCommand? selectSubstrateFromLibraryCommand;
    private RamphastosVoidCommand? measureCommand;

    public ThicknessDefinitionEditorCalibrationViewModel(
        IColibriLogger logger,
        IConversion conversion,
        IThicknessDefinitionService thicknessDefinitionService,
        IColorCoordinateCalculator colorCoordinateCalculator,
        ILibraryUiService libraryUiService,
        ISolidRecipeFactory solidRecipeFactory,
        ISampleFactory sampleFactory,
        IFormulationParametersFactory formulationParametersFactory,
        IInkFormulationService inkFormulationService,
        IFormulationService formulationService, IColibriStatusPoco colibriStatusPoco,
        IObjectFactory objectFactory,
        ISpectrumConditionFactory spectrumConditionFactory,
        IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter,
        IDataBrowserBizService dataBrowserBizService,
        IDateTimeAdapter dateTimeAdapter,
        SolidRecipeSelectionDropDownUiElementFactory solidRecipeSelectionDropDownUiElementFactory)
    {
		WatchPropertyChanges = true;
		this.logger = logger;
        this.conversion = conversion;
        this.thicknessDefinitionService = thicknessDefinitionService;
        this.colorCoordinateCalculator = colorCoordinateCalculator;
        this.libraryUiService = libraryUiService;
        this.solidRecipeFactory = solidRecipeFactory;
        this.sampleFactory = sampleFactory;
        this.formulationParametersFactory = formulationParametersFactory;
        this.inkFormulationService = inkFormulationService;
        this.formulationService = formulationService;
        this.colibriStatusPoco = colibriStatusPoco;
        this.objectFactory = objectFactory;
        this.spectrumConditionFactory = spectrumConditionFactory;
        this.overWhiteAndBlackModelConverter = overWhiteAndBlackModelConverter;
        this.dataBrowserBizService = dataBrowserBizService;
        this.dateTimeAdapter = dateTimeAdapter;
        this.solidRecipeSelectionDropDownUiElementFactory = solidRecipeSelectionDropDownUiElementFactory;
        // Set through the properties so that change notifications are raised; Substrates starts as
        // an empty collection, so GetSelectedSubstrate and SetSubstrate can query it before any
        // data is loaded.
        ThicknessDefinition = null;
        Substrates = [];

        // Progress<T> captures the synchronization context current at construction and posts
        // ProgressInfoHandler calls to it.
        progress = new Progress<ProgressInformation>(ProgressInfoHandler);
    }

    #region ICloseable

    /// <summary>
    /// The semaphore's count drops below one while a recalculation holds it, e.g. a count of 0
    /// makes this true and the UI can show a busy state.
    /// </summary>
    public bool Calculating => calculatingSemaphore.CurrentCount < CalculatingSemaphoreCount;

    /// <summary>
    /// Always true, so this dialog is always treated as modal.
    /// </summary>
    public bool ModalModeActive => true;


	#endregion


	#region Substrate

	public Guid SelectedSubstrateOid
	{
		get => selectedSubstrateOid;
		// Besides storing the Oid, each set writes it to the editor settings so the next
		// SetDataAsync can restore it; with no settings object only the field changes.
		set
		{
			SetValue(ref selectedSubstrateOid, value);
			var settings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
			if(settings is null) return;
			settings.LastSelectedCalibrationSubstrateOid =  value;
		}
	}

	#endregion

	#region Viscosity

	/// <summary>
	/// False while no colorant set is loaded, because the null-conditional yields null and only an
	/// actual true passes the pattern.
	/// </summary>
	public bool HasViscosity => colorantSetWithCalibrationSamples?.HasViscosity is true;

	public double? Viscosity
	{
		// An entered value wins; otherwise the default viscosity of the colorant set without
		// calibration samples is shown, and null when neither exists.
		get => viscosity ?? colorantSetWithoutCalibrationSamples?.DefaultViscosity;
        set
        {
	        SetValue(ref viscosity, value);
	        // Each change rebuilds the sample, which re-runs the solids and batch calculations; it
	        // does not start a thickness recalculation.
	        SelectedSample = CreateSampleFromIngredient();
        }
	}

	/// <summary>
	/// Falls back to the default unit object, so the getter never returns null.
	/// </summary>
	public ViscosityUnitObject ViscosityUnit => colorantSetWithoutCalibrationSamples?.GetDefaultViscosityUnit() ?? ViscosityUnitObject.Default();

	#endregion


	#region Total

	[RamphastosWatchOnClient]
	public double? TotalAmount
	{
		// An unset total reads as 100, which CreateFormulationParameters then applies to all
		// amounts.
		get => totalAmount ?? 100;
        set
        {
	        SetValue(ref totalAmount, value);
	        SelectedSample = CreateSampleFromIngredient();
        }
	}

	#endregion

	/// <summary>
	/// Built from the current SelectedSample's rows in the amount type that matches the ink display
	/// type (the default type when none is set); an empty list when no sample is selected. The
	/// SelectedSample setter raises its change notification.
	/// </summary>
	public IReadOnlyCollection<InkSolidRecipeUiModel> ProductionSolidRecipes => InkSolidRecipeUiModel.Create(SelectedSample?.SolidRecipes?? [], AmountType.GetAmountTypeFromInkDisplayType(InkDisplayType ?? InkDisplayTypeSafe.Default().EnumType));

	#region InkDisplayType

	[RamphastosWatchOnClient]
	public INK_DISPLAY_TYPE? InkDisplayType
	{
		get => inkDisplayType;
        set

        {
	        SetValue(ref inkDisplayType, value);
	        SelectedSample = CreateSampleFromIngredient();
	        // ShowWeightMode is derived from InkDisplayType, so its notification has to be raised
	        // by hand here.
	        OnPropertyChanged(nameof(ShowWeightMode));
        }
	}

	/// <summary>
	/// Maps the current ink display type, or the default one when unset, to the amount type used to
	/// read and write row amounts.
	/// </summary>
	private AmountType GetCurrentAmountType()
	{
		return AmountType.GetAmountTypeFromInkDisplayType(InkDisplayType ?? InkDisplayTypeSafe.Default().EnumType);
	}
	#endregion
	#region WeightMode

	[RamphastosWatchOnClient]
	public WeightMode.WeightModeEnum WeightModeEnum
	{
		get => weightModeEnum;
        set
        {
	        SetValue(ref weightModeEnum, value);
	        SelectedSample = CreateSampleFromIngredient();
        }
	}

	/// <summary>
	/// Weight mode only matters for production ink, so the choice is shown only then.
	/// </summary>
	public bool ShowWeightMode => InkDisplayType is INK_DISPLAY_TYPE.PRODUCTION;

	#endregion


	#region Warning

	public string? Warning
	{
		get => warning;
		// Written both by CreateSampleFromIngredient and by ProgressInfoHandler; whichever runs
		// last is what the user sees.
		private set => SetValue(ref warning, value);
	}

	#endregion

	#region Substrates

	[SyncOnly(nameof(Substrate.Oid),nameof(INameable.Name))]
	public ImprovedObservableCollection<Substrate> Substrates
	{
		get => substrates;
		private set => SetValue(ref substrates, value);
	}

	#endregion

	#region ThicknessDefinition

	public ThicknessDefinition? ThicknessDefinition
    {
        get => thicknessDefinition;
        private set => SetValue(ref thicknessDefinition, value);
    }

	#endregion

	#region SpectrumCondition

	[RamphastosWatchOnClient]
	public Guid SelectedSpectrumConditionOid
	{
		get => selectedSpectrumConditionOid;
		set
		{
			// Persisted to the editor settings like the substrate, so SetDataAsync can preselect
			// it next time.
			SetValue(ref selectedSpectrumConditionOid, value);
			var settings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
			if(settings is null) return;
			settings.LastSelectedSpectrumConditionOid =  value;
		}
	}

	/// <summary>
	/// Falls back to the first listed condition when the stored Oid matches none, and yields null
	/// only when the list is empty.
	/// </summary>
	private SpectrumCondition? GetSelectedSpectrumCondition()
	{
		return SpectrumConditions.FirstOrDefault(i => i.Oid == SelectedSpectrumConditionOid) ??
		       spectrumConditions.FirstOrDefault();
	}

	[SyncOnly(nameof(SpectrumCondition.Oid), nameof(SpectrumCondition.TransientDisplayName))]
	public ImprovedObservableCollection<SpectrumCondition> SpectrumConditions
	{
		get => spectrumConditions;
		private set => SetValue(ref spectrumConditions, value);
	}

	#endregion

	#region CalibrationSamples

	public ImprovedObservableCollection<SolidRecipeSelectionDropDownUiElement> CalibrationSamples
    {
        get => calibrationSamples;
        private set => SetValue(ref calibrationSamples, value);
    }

    public ImprovedObservableCollection<SolidRecipeSelectionDropDownUiElement> IngredientsForSelection
    {
        get => ingredientsForSelection;
        private set => SetValue(ref ingredientsForSelection, value);
    }

    [RamphastosWatchOnClient]
    public bool OnlyRecommended
    {
        get => onlyRecommended;
        set
        {
            // Persisted to the editor settings when they exist; SetDataAsync reads it back from
            // there.
            SetValue(ref onlyRecommended, value);
			var settings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
			if(settings is null) return;
			settings.ShowOnlyRecommendedCalibrationSamples =  value;
		}
    }

    [RamphastosWatchOnClient]
    public Guid CalibrationSampleOid
    {
        get => calibrationSampleOid;
        set
        {
            // This setter drives the whole calibration-sample switch: it picks the entry and
            // sample, persists the choice, runs the formulation calculations on the library
            // sample, then derives the vehicle amount and vehicle, which in turn replaces
            // SelectedSample with a rebuilt two-row sample.
            SetValue(ref calibrationSampleOid, value);
            // Two entries can share an Oid when the same sample is listed under two ingredients'
            // calibrations, so the first match is taken.
            SelectedItem = calibrationSamples.FirstOrDefault(c => c.Oid == value);
            // Looked up in the parallel sample list; null when the Oid is Guid.Empty or no longer
            // listed.
            SelectedSample = allCalibrationSamples.FirstOrDefault(c => c.Oid == value);

            var settings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
            if(settings is not null)
            {
                settings.LastSelectedCalibrationSampleOid = value;
            }

    		// The first vehicle row in recipe order supplies both the amount and the ingredient
    		// that the rebuilt sample is made of.
    		var vehicle = SelectedSample?.GetOrderedSolidRecipes()?.FirstOrDefault(i => i.GetIngredientType() == IngredientType.Vehicle);
            if (vehicle is null) logger.WarnFormat("Selected sample '{0}' ({1}) has no colorant!", calibrationSampleOid, SelectedSample?.Name ?? "<?>");

            // Solids and then batch are calculated on the chosen library sample with parameters
            // from the current viscosity, total, ink display type and weight mode, so the vehicle
            // amount read below reflects those settings.
            if (SelectedSample is not null)
            {
				var formulationParameters = CreateFormulationParameters();
				var partialFormulation = CreatePartialFormulation();

	            inkFormulationService.CalculateSolidsForSingleCalibrationSampleForInks(partialFormulation,SelectedSample, formulationParameters, colorantSetWithCalibrationSamples!.GetInkCalibrationSampleInputTypeOrDefault(), progress);
	            inkFormulationService.CalculateBatchForSingleSampleForInks(partialFormulation,SelectedSample, formulationParameters, false, progress);
            }

			// Written to the field rather than through IngredientAmount, so no rebuild or
			// background recalculation starts here; the change is announced by hand. With no
			// vehicle the amount becomes null.
			ingredientAmount = vehicle?.GetAmount(AmountType.GetAmountTypeFromInkDisplayType(inkDisplayType ?? InkDisplayTypeSafe.Default().EnumType).Enum);
			OnPropertyChanged(nameof(IngredientAmount));
			// Setting the vehicle rebuilds SelectedSample from it, e.g. a vehicle amount of 30
			// yields a sample whose binder row gets 70 and vehicle row 30; with no vehicle the Oid
			// becomes Guid.Empty and SelectedSample becomes null.
			SelectedIngredientOid = vehicle?.IngredientOid ?? Guid.Empty;
		}
	}

	public Guid SelectedIngredientOid
	{
		get => selectedIngredientOid;
		set
		{
			// The sample is rebuilt on every set, even when the same Oid is set again.
			SetValue(ref selectedIngredientOid, value);
			SelectedSample = CreateSampleFromIngredient();
		}
	}

	public double? IngredientAmount
	{
		get => ingredientAmount;
		set
		{
			// The sample is rebuilt first so the recalculation sees the new amount; a null amount
			// is treated as 0 there.
			SetValue(ref ingredientAmount, value);
			SelectedSample = CreateSampleFromIngredient();

			// Started without awaiting; any exception is caught and shown inside
			// ReCalcThicknessAsync rather than reaching this setter.
			Task.Run(ReCalcThicknessAsync);
		}
	}

	public SolidRecipeSelectionDropDownUiElement? SelectedItem
    {
        get => selectedItem;
        private set => SetValue(ref selectedItem, value);
    }

    [RamphastosWatchOnClient]
    public Sample? SelectedSample
    {
        get => selectedSample;
        private set
        {
            // ProductionSolidRecipes is derived from this sample, so its notification follows
            // every change.
            SetValue(ref selectedSample, value);
            OnPropertyChanged(nameof(ProductionSolidRecipes));
        }
    }
    #endregion


    #region Measurement

    double[]? MeasuredSpectrum
    {
        get => measuredSpectrum;
        // Private; the setter stores the spectrum and recomputes the preview, but raises no
        // notification for the spectrum itself.
        set
        {
            measuredSpectrum = value;
	        try
	        {
		        // The preview is computed from this single spectrum with no second set, under the
		        // default illuminant and observer and without bandpass correction.
		        MeasurementColorPreview = colorCoordinateCalculator.ColorPreview(
			        [measuredSpectrum], [], GetStdIlluminantObserver(), BandpassCorrectedState.NotCorrected);
	        }
	        catch (Exception e)
	        {
		        // On failure the spectrum stays assigned and only the preview keeps its previous
		        // value.
		        ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ThicknessDefinitionDeviationReport, nameof(MeasuredSpectrum));
	        }
		}
    }

    public string? MeasurementColorPreview
    {
        get => measurementColorPreview;
        private set => SetValue(ref measurementColorPreview, value);
    }


	#endregion



	#region DisplayStrings

	public string ThicknessDefinitionUnitDisplayString
	{
		get => thicknessDefinitionUnitDisplayString;
		private set => SetValue(ref thicknessDefinitionUnitDisplayString, value);
	}

	public string ColorantSetDefaultThicknessUnitDisplayString
	{
		get => colorantSetDefaultThicknessUnitDisplayString;
		private set => SetValue(ref colorantSetDefaultThicknessUnitDisplayString, value);
	}

	public double ColorantSetDefaultThicknessInUserUnits
	{
		get => colorantSetDefaultThicknessInUserUnits;
		private set => SetValue(ref colorantSetDefaultThicknessInUserUnits, value);
	}

	#endregion

	#region Commands

	/// <summary>
	/// Created once and cached; opens the modal sample library, and the chosen element comes back
	/// through OnSampleSelectedAsync.
	/// </summary>
	public RamphastosVoidCommand SelectSampleCommand =>
        selectSampleCommand ?? CreateCommand(ref selectSampleCommand,
            async () =>
            {
                try
                {
                    await libraryUiService.SelectSampleFromModalLibraryAsync(this, OnSampleSelectedAsync, null, RamphastosCancellationToken).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.ThicknessDefinitionDeviationReport, nameof(SelectSampleCommand));
                }
            });

	/// <summary>
	/// Same pattern as SelectSampleCommand, with the choice returning through
	/// OnSubstrateSelectedAsync.
	/// </summary>
	public RamphastosVoidCommand SelectSubstrateFromLibraryCommand => selectSubstrateFromLibraryCommand ??
	                                                                  CreateCommand(ref selectSubstrateFromLibraryCommand,
		                                                                  async () =>
		                                                                  {
			                                                                  try
			                                                                  {
				                                                                  await libraryUiService.SelectSubstrateFromModalLibraryAsync(this, OnSubstrateSelectedAsync, null, RamphastosCancellationToken).ConfigureAwait(false);
			                                                                  }
			                                                                  catch (Exception ex)
			                                                                  {
				                                                                  ShowErrorAndLogDetails(logger, ex,
					                                                                  ColibriModule.ColibriModuleEnum.ThicknessDefinitionDeviationReport, nameof(SelectSubstrateFromLibraryCommand));
			                                                                  }
		                                                                  });

	public RamphastosVoidCommand MeasureCommand => measureCommand ??
	                                                                  CreateCommand(ref measureCommand,
		                                                                  async () =>
		                                                                  {
			                                                                  try
			                                                                  {
				                                                                  var measurementResult = await MeasureAsync(RamphastosCancellationToken).ConfigureAwait(false);
																				  // A null or empty result counts as success and ends
																				  // quietly; any other text is treated as a failed
																				  // measurement, shown as a generic error box and
																				  // logged.
																				  if (string.IsNullOrEmpty(measurementResult))
																					  return; // No error if nothing found
																				  RamphastosMessageBox.Show(LiteralsResx.ERROR, string.Empty);
					                                                              logger.Error("Measurement was not successful.");
			                                                                  }
			                                                                  catch (Exception ex)
			                                                                  {
				                                                                  ShowErrorAndLogDetails(logger, ex,
					                                                                  ColibriModule.ColibriModuleEnum.ThicknessDefinitionDeviationReport, nameof(MeasureCommand));
			                                                                  }
		                                                                  });

    #endregion
    #region IWindowName
    public string? TryGetName()
    {
        // Yields "name - caption" when a definition is loaded and just the caption otherwise.
        if (thicknessDefinition is not null)
        {
            return ThicknessDefinition!.Name + " - " + LiteralsResx.ThicknessCalibration;
        }

        return LiteralsResx.ThicknessCalibration;
    }

    #endregion

    #region Data

    /// <summary>
    /// Precondition: all three arguments must be non-null to load data; if any is null the dialog
    /// is reset instead.
    /// </summary>
    public async Task SetDataAsync(ThicknessDefinition? newThicknessDefinition,
        ColorantSet? newColorantSetWithCalibrationSamples,  ColorantSet? newColorantSetWithoutCalibrationSamples)
    {
	    MeasurementColorPreview = "";
	    // Goes through the property setter, so a sample rebuild is attempted with whatever state
	    // is current at this point.
	    WeightModeEnum = WeightMode.WeightOfTotal.Enum;
        // Cleared through the field so no color preview is computed for an empty spectrum.
        measuredSpectrum = null;

        if (newThicknessDefinition is null || newColorantSetWithCalibrationSamples is null ||
            newColorantSetWithoutCalibrationSamples is null)
        {
            logger.Debug("Reset thickness definition calibration.");
            colorantSetWithCalibrationSamples = null;
            colorantSetWithoutCalibrationSamples = null;
            ThicknessDefinition = null;
            CalibrationSamples.Clear();
            IngredientsForSelection.Clear();
            SelectedSample = null;
            // Cleared through the field so no sample rebuild starts; the dependent notifications
            // are raised by hand below.
            inkDisplayType = null;
            OnPropertyChanged(nameof(InkDisplayType));
            OnPropertyChanged(nameof(ProductionSolidRecipes));
            OnPropertyChanged(nameof(HasViscosity));
            OnPropertyChanged(nameof(Viscosity));
            OnPropertyChanged(nameof(ViscosityUnit));
        }
        else
        {
            // Both colorant sets must be stored before anything below runs, since the drop-down
            // filling and the CalibrationSampleOid setter read them without null checks.
            colorantSetWithCalibrationSamples = newColorantSetWithCalibrationSamples;
            colorantSetWithoutCalibrationSamples = newColorantSetWithoutCalibrationSamples;

            var settings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
            // Defaults to false when no editor settings exist; the setter writes the value back to
            // the settings.
            OnlyRecommended = settings?.ShowOnlyRecommendedCalibrationSamples ?? false;

            // Points the definition at the colorant set with calibration samples before it is
            // shown.
            newThicknessDefinition.ColorantSet = colorantSetWithCalibrationSamples;
            ThicknessDefinition = newThicknessDefinition;

            OnPropertyChanged(nameof(HasViscosity));
            OnPropertyChanged(nameof(Viscosity));
            OnPropertyChanged(nameof(ViscosityUnit));

            ThicknessDefinitionUnitDisplayString = ThicknessUnit.FromEnumOrDefault(ThicknessDefinition.UnitEnum).DisplayNameShort;

            ColorantSetDefaultThicknessUnitDisplayString = colorantSetWithCalibrationSamples.DefaultThicknessUnitClass.DisplayNameShort;
			// The default thickness is held in millimeters and converted into the colorant set's
			// own unit; without a default thickness the previously shown value is left unchanged.
			if(colorantSetWithCalibrationSamples.DefaultThickness.HasValue)
			{
				ColorantSetDefaultThicknessInUserUnits = conversion.ThicknessFromMillimeter(colorantSetWithCalibrationSamples.DefaultThickness.Value, colorantSetWithCalibrationSamples.DefaultThicknessUnitClass.UnitEnum);
			}

			// Set through the field, and before the calibration samples are filled, so the
			// calculations run by the CalibrationSampleOid setter already use the colorant set's
			// default ink display type.
			inkDisplayType = colorantSetWithCalibrationSamples.DefaultInkDisplayType;
            OnPropertyChanged(nameof(InkDisplayType));

            CalibrationSamples = [];
            // This may select a calibration sample, which runs the formulation calculations; it
            // happens before the substrate list below is refilled.
            GetCalibrationSamplesAsDropDown(colorantSetWithCalibrationSamples);

            IngredientsForSelection = [];
            GetIngredientsAsDropDown(colorantSetWithCalibrationSamples);

            Substrates.Clear();
            Substrates.AddRange(colorantSetWithCalibrationSamples.CollectDistinctSubstrates(logger));

            // A stored substrate Oid wins; otherwise the first distinct substrate of the colorant
            // set is taken, and Guid.Empty remains when there is none.
            SelectedSubstrateOid = settings?.LastSelectedCalibrationSubstrateOid ?? Guid.Empty;

            if (Guid.Empty == SelectedSubstrateOid)
            {
	            SelectedSubstrateOid = Substrates.FirstOrDefault()?.Oid ?? Guid.Empty;
            }
            // A remembered substrate that the colorant set does not contain is loaded from the
            // data browser and added to the list; a failed load only logs a warning through
            // SetSubstrate.
            if (Guid.Empty != SelectedSubstrateOid && GetSelectedSubstrate() is null)
            {
	            var substrate = await dataBrowserBizService.LoadElementAsync(typeof(Substrate), SelectedSubstrateOid, RamphastosCancellationToken).ConfigureAwait(false) as Substrate;
	            SetSubstrate(substrate);
            }

			if (SelectedSubstrateOid == Guid.Empty)
			{
				logger.Error("There is no substrate in the given ColorantSet!");
			}

            SpectrumConditions = [];
            SpectrumConditions.AddRange(colorantSetWithCalibrationSamples.CollectDistinctSpectrumConditions());
            // Restored the same way as the substrate, but a stored Oid missing from the list is
            // not loaded; GetSelectedSpectrumCondition then falls back to the first condition.
            SelectedSpectrumConditionOid = settings?.LastSelectedSpectrumConditionOid ?? Guid.Empty;

            if (Guid.Empty == SelectedSpectrumConditionOid)
            {
                SelectedSpectrumConditionOid =  SpectrumConditions?.FirstOrDefault()?.Oid ?? Guid.Empty;
            }
        }
    }

    #endregion

    #region Measurement2

    /// <summary>
    /// Spectrometer readings are routed into the averaging dialog rather than used directly.
    /// </summary>
    public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList,
			SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
        return TryToAverage(sampleList, spectroPipelineSourceEnum);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Fills one entry per ingredient calibration, ordered by ingredient name and then sample name,
    /// with the ingredient name shown instead of the sample's; so one sample may appear under
    /// several ingredients.
    /// </summary>
    private void GetCalibrationSamplesAsDropDown(ColorantSet colorantSet)
    {
        allCalibrationSamples.Clear();
        // SelectedSample is cleared before the list is rebuilt, so no stale sample stays selected.
        SelectedSample = null;
        CalibrationSamples = [];
        IList<Sample> recommended = thicknessDefinitionService.RecommendCalibrationSamples(colorantSet);
        // A hash set gives constant-time lookups when each entry is flagged as recommended.
        HashSet<Guid> recommendedOids = new HashSet<Guid>(recommended.Select(i => i.Oid));
        foreach (ColorantSet_Ingredient csi in colorantSet.ColorantSetIngredient.OrderBy(csi => csi.Ingredient.Name))
        {
            Ingredient ingredient = csi.Ingredient;
            foreach (IngredientCalibration ic in ingredient.IngredientCalibrations.OrderBy(ic => ic.Sample.Name))
            {
                Sample sample = ic.Sample;
                SolidRecipeSelectionDropDownUiElement entry = CreateDropDownSample(sample, ingredient.Name);
                entry.IsRecommended = recommendedOids.Contains(sample.Oid);
                CalibrationSamples.Add(entry);
                allCalibrationSamples.Add(sample);
            }
        }

        // Selection order: the last saved sample if it is still listed; else the current Oid if it
        // is still listed (only re-announced); else the first recommended entry; else the first
        // entry; else Guid.Empty. For example, with no saved Oid and recommended entries at
        // positions 3 and 5, position 3 is chosen.
        Guid lastSelectedCalibrationSampleOid = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings?.LastSelectedCalibrationSampleOid ?? Guid.Empty;
        if (lastSelectedCalibrationSampleOid != Guid.Empty)
        {
			var lastSelectedItem = calibrationSamples.FirstOrDefault(i => i.Oid == lastSelectedCalibrationSampleOid);
			if (lastSelectedItem is not null)
			{
				// Goes through the setter, so the sample's calculations and the vehicle derivation
				// run.
				CalibrationSampleOid = lastSelectedItem.Oid;
			}
		}

		if (CalibrationSampleOid != Guid.Empty && calibrationSamples.Any(i => i.Oid == CalibrationSampleOid))
        {
	        // The selection is unchanged, so only a notification is raised and the setter's
	        // calculations are not repeated.
	        OnPropertyChanged(nameof(CalibrationSampleOid));
	        return;
        }

        SolidRecipeSelectionDropDownUiElement? recommendedItem = calibrationSamples.FirstOrDefault(item => item.IsRecommended);
        if (recommendedItem is not null)
        {
            CalibrationSampleOid = recommendedItem.Oid;
        }
        else
        {
            CalibrationSampleOid = calibrationSamples.Count > 0 ? CalibrationSamples[0].Oid : Guid.Empty;
        }
    }

    /// <summary>
    /// Offers only vehicle-type ingredients of the colorant set, in their stored order, so the
    /// vehicle drop-down cannot list binders or other types.
    /// </summary>
    private void GetIngredientsAsDropDown(ColorantSet colorantSet)
    {
        ingredientsForSelection.Clear();
        IngredientsForSelection = [];
        foreach (var ingredient in colorantSet
                     .ColorantSetIngredient.Where(i => i.Ingredient.IngredientType == IngredientType.Vehicle)
                     .Select(i => i.Ingredient).ToArray())

        {
			IngredientsForSelection.Add(solidRecipeSelectionDropDownUiElementFactory.Create(ingredient));
		}
    }

    /// <summary>
    /// Besides building the entry, this mutates the sample's rows: a blank row preview is filled
    /// from the ingredient's over-white/black display color, and each preview is cut to the text
    /// before its first ';' or ',', e.g. "x;y" becomes "x". A null preview stays null.
    /// </summary>
    private SolidRecipeSelectionDropDownUiElement CreateDropDownSample(Sample sample, string? nameOverride)
    {
		var entry = solidRecipeSelectionDropDownUiElementFactory.Create(sample,
			sample.Oid, nameOverride, sample.ColorPreview, AmountType.Formulation.Enum);

	    foreach (SolidRecipe row in sample.SolidRecipes)
	    {
		    if (string.IsNullOrWhiteSpace(row.ColorPreview))
		    {
			    row.ColorPreview = colorantSetWithCalibrationSamples!.ColorantSetIngredient
				    .FirstOrDefault(i => i.IngredientOid == row.IngredientOid)?.Ingredient?.DisplayColorOverWhiteBlack;
		    }

		    row.ColorPreview = row.ColorPreview?.Split(';', ',')[0];
	    }
		return entry;
    }

	/// <summary>
	/// True when the topmost modal hosts an averaging dialog, which tells TryToAverage whether a
	/// session is already open.
	/// </summary>
	private bool AverageMeasurementModalVisible => (Root as IModalStackProvider)?.ModalStackViewModel?.GetTopModal()?.ModalDialogViewModel is IModalAverageTargetOrSubstrateMeasurementsDialogViewModel;

	/// <summary>
	/// Resets the averaging view model so the next session starts without earlier readings.
	/// </summary>
	private void StopMeasurementsAveragingModal()
	{
		targetOrSubstrateAveragingViewModel?.Reset();
	}

	/// <summary>
	/// The first reading opens a fresh averaging session and its modal; later readings that arrive
	/// while the modal is open are only forwarded, so they add to the same average.
	/// </summary>
	private MeasurementReceivedHandler TryToAverage(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
    {
	    var isVisibleBeforeTheIntent = AverageMeasurementModalVisible;
	    if (!isVisibleBeforeTheIntent)
	    {
			CreateAndInitializeTargetOrSubstrateAveragingViewModel();
	    }

	    var ret = targetOrSubstrateAveragingViewModel!.MeasurementReceived(sampleList, spectroPipelineSourceEnum);

	    // Just run for a single turn to make sure we come back.
	    if(!isVisibleBeforeTheIntent) PushModalDialog(LiteralsResx.MEASURE, targetOrSubstrateAveragingViewModel!, LiteralsResx.OK, LiteralsResx.CANCEL, () =>
	    {
	        // OK is refused while the average is not valid, so the modal stays open with a
	        // warning.
	        if (!targetOrSubstrateAveragingViewModel!.IsAveragedMeasurementValid())
	        {
	            DisplayToastrWarningMessage(LiteralsResx.NotEnoughMeasurements);
	            return false;
	        }

	        // Assigning the average starts a recalculation; the session is then reset.
	        SetAveragedMeasurement();
	        StopMeasurementsAveragingModal();
	        return true;
	    }, () =>
	    {
	        // Cancel discards the readings and always lets the modal close.
	        StopMeasurementsAveragingModal();
	        return true;
	    }, ModalDialogSize.Large);

	    return ret;
    }

    private void CreateAndInitializeTargetOrSubstrateAveragingViewModel()
    {
	    // The previous instance is disposed before a new one replaces it.
	    targetOrSubstrateAveragingViewModel?.Dispose();
	    targetOrSubstrateAveragingViewModel = objectFactory.Create<TargetOrSubstrateAveragingViewModel>();

	    // The wildcard spectrum condition is the same one used when reading spectra from library
	    // samples.
	    targetOrSubstrateAveragingViewModel.Initialize(false, true,
		    true, 3, 100,
		    GetStdIlluminantObserver(), overWhiteAndBlackModelConverter,
		    spectrumConditionFactory.CreateFactsCondition(spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard)));

    }

    private void SetAveragedMeasurement()
    {
		// A missing average only warns; the current spectrum is left as it was.
		if (targetOrSubstrateAveragingViewModel!.AveragedMeasurement is null)
		{
			DisplayToastrWarningMessage(LiteralsResx.NotEnoughMeasurements);
			return;
		}

	    DisplayToastrSuccessMessage(LiteralsResx.AverageMeasurementSuccessfullyAssignedToTarget);
	    // The over-white model's default spectrum is used; if it is missing the spectrum becomes
	    // null, and ReCalcInternal then stops at its measurement check.
	    var defaultSpectrum = targetOrSubstrateAveragingViewModel.AveragedMeasurement?.OverWhiteModel?.GetDefaultSpectrum();
		MeasuredSpectrum = defaultSpectrum;
		// Runs in the background without being awaited; errors are handled inside
		// ReCalcThicknessAsync.
		Task.Run(ReCalcThicknessAsync);
    }

    private async Task ReCalcThicknessAsync()
    {
        bool waitSuccess= false;
        try
        {
            // Waits with no timeout until the slot is free or the token is cancelled; cancellation
            // throws, is shown as an error, and leaves waitSuccess false.
            waitSuccess = await calculatingSemaphore.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
	        OnPropertyChanged(nameof(Calculating));

            ReCalcInternal();
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, ColibriModule.ColibriModuleEnum.ThicknessDefinitionDeviationReport, nameof(ReCalcThicknessAsync));
        }
        finally
        {
	        // Only a caller that actually acquired the slot releases it, so a cancelled wait
	        // cannot raise the count above one.
	        if(waitSuccess)
	        {
		        calculatingSemaphore.Release();
		        OnPropertyChanged(nameof(Calculating));
	        }
        }
    }


    /// <summary>
    /// Each guard below returns early without touching the definition, so an incomplete setup
    /// leaves the last result in place.
    /// </summary>
    private void ReCalcInternal()
    {
        if (ThicknessDefinition is null)
        {
            logger.Debug("Cannot calculate thickness, no thickness definition!");
            return;
        }
        // Only colorant sets that use viscosity need a value here; this is the one guard shown to
        // the user, as an error toast.
        if (colorantSetWithCalibrationSamples!.HasViscosity == true && (Viscosity is null || ViscosityUnit is null))
        {
            logger.Warn("Cannot calculate Viscosity, it is missing in the ColorantSet!");
            DisplayToastrErrorMessage(LiteralsResx.MissingViscosity);
            return;
        }
        if (MeasuredSpectrum is null || MeasuredSpectrum.Length == 0)
        {
            logger.Debug("Cannot calculate Viscosity, no measurement!");
            return;
        }

        Substrate? selectedSubstrate = GetSelectedSubstrate();
        if (selectedSubstrate is null)
        {
            logger.Debug("Cannot calculate Viscosity, no substrate selected!");
            return;
        }

        SpectrumCondition? selectedSpectrumCondition = GetSelectedSpectrumCondition();
        if (selectedSpectrumCondition is null)
        {
            logger.Debug("Cannot calculate Viscosity, no substrate spectrum condition!");
            return;
        }

        // The sample is rebuilt from the current state to find the vehicle Oid; First throws when
        // no row is a vehicle, and that exception surfaces through ReCalcThicknessAsync's catch.
        Sample? calibrationSample = CreateSampleFromIngredient();

        Guid ingredientOid = calibrationSample?.SolidRecipes.First(i => i.IngredientType == IngredientType.Vehicle)?.IngredientOid ?? Guid.Empty;
        // Taken from SelectedSample's first vehicle row in the current amount type, 0 when there
        // is none.
        double calibrationIngredientPercentage = GetExpectedPercentageFromSample();
        (var relativeThickness, string resultText, var warnings) = thicknessDefinitionService.CalculateRelativeThickness(MeasuredSpectrum, calibrationIngredientPercentage, ingredientOid,
            colorantSetWithoutCalibrationSamples!, selectedSubstrate, selectedSpectrumCondition, InkDisplayTypeSafe.FromEnumOrDefault(InkDisplayType), ViscosityUnit, Viscosity, null, RamphastosCancellationToken);

        // Each warning from the calculation becomes its own toast, followed by the result text.
        foreach (ColibriWarning warning in warnings)
        {
	        DisplayToastrWarningMessage($"{warning.Name} - {warning.Description}");
        }

		DisplayToastrInfoMessage(resultText);

        DateTime utcNow = dateTimeAdapter.UtcNow;

        // A real result is stored rounded to three decimals, e.g. 1.23456 becomes 1.235, and marks
        // the definition auto-calibrated; NaN clears the result, the calibration date and the
        // state.
        if (!double.IsNaN(relativeThickness))
        {
            ThicknessDefinition!.RelativeThickness = Math.Round(relativeThickness, 3);
            ThicknessDefinition!.LastAutomaticCalibrationDate = utcNow;
            ThicknessDefinition!.State = ThicknessDefinitionState.AutoCalibrated;
        }
        else
        {
	        ThicknessDefinition!.RelativeThickness = null;
	        ThicknessDefinition!.LastAutomaticCalibrationDate = null;
	        ThicknessDefinition!.State = ThicknessDefinitionState.Undefined;
        }
        // The modification date changes even when the calculation gave no result.
        ThicknessDefinition!.ModificationDate = utcNow;

		var settings = objectFactory.Create<IUserState>().ThicknessDefinitionEditorSettings;
        // The name is regenerated only when the settings exist and ask for it.
        if (settings is {AutoGenerateName:true})
        {
            ThicknessDefinition.Name = ThicknessDefinition.ConvenienceDisplayName;
        }

        // The definition is changed in place, so the reference stays the same and the notification
        // has to be raised by hand.
        OnPropertyChanged(nameof(ThicknessDefinition));
    }

    /// <summary>
    /// Only the first chosen element is passed on, and it comes back through
    /// OnSingleSampleSelectedAsync.
    /// </summary>
    private async Task OnSampleSelectedAsync(object sender, ElementSelectedEventArgs e)
    {
        await libraryUiService.SelectSingleSampleAsync(this, e.Elements.FirstOrDefault(), OnSingleSampleSelectedAsync, RamphastosCancellationToken).ConfigureAwait(false);
    }

    private async Task OnSubstrateSelectedAsync(object sender, ElementSelectedEventArgs e)
    {
        await OnSingleSubstrateSelectedAsync(sender, e).ConfigureAwait(false);
    }
    private async Task OnSingleSampleSelectedAsync(object sender, ElementSelectedEventArgs e)
    {
	    // Started before the work so the modal animation runs alongside it; the early returns
	    // below do not wait for it.
	    Task wt = SleepService.WaitForModalDialogAnimationAsync(RamphastosCancellationToken);

		IPreviewElement? selected = e.Elements.FirstOrDefault();
        if (selected is null)
        {
            logger.Debug("No sample selected.");
            return;
        }

        // A load that yields anything other than a Sample only logs a warning.
        if(await dataBrowserBizService.LoadElementAsync(selected, RamphastosCancellationToken).ConfigureAwait(false) is not Sample sample)
        {
            logger.WarnFormat("Could not load sample '{0}'.", selected.Oid);
            return;
        }

        IFactsCondition factsCondition = spectrumConditionFactory.CreateFactsCondition(spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard));
        // The wildcard facts condition is used to pull an over-white/black measurement out of the
        // sample; without one an info toast names the condition and the spectrum stays as it was.
        ISingleMeasurementModel? spectrum = overWhiteAndBlackModelConverter.Convert(sample, factsCondition);
        if (spectrum is null)
        {
	        var message = factsCondition.FactsDisplayString();
            logger.DebugFormat("No spectral data for '{0}'.", message);
	        DisplayToastrInfoMessage(string.Format(LiteralsResx.NoMeasurementForCondition0, message));
	        return;
        }

        // Going through the property also refreshes the color preview before the background
        // recalculation starts.
        MeasuredSpectrum = spectrum.GetDefaultSpectrum();
        Task.Run(ReCalcThicknessAsync);
		await wt.ConfigureAwait(false);
    }

    private async Task OnSingleSubstrateSelectedAsync(object sender, ElementSelectedEventArgs e)
    {
	    // Started first so the animation delay overlaps with loading the substrate.
	    Task wt = SleepService.WaitForModalDialogAnimationAsync(RamphastosCancellationToken);

	    logger.Debug(sender);
        IPreviewElement? newSelectedSubstrate = e.Elements.FirstOrDefault();
        if (newSelectedSubstrate is null)
        {
            logger.Debug("No sample selected.");
            return;
        }

        await LoadAndSetSubstrateAsync(newSelectedSubstrate).ConfigureAwait(false);
		await wt.ConfigureAwait(false);
    }

	/// <summary>
	/// A load that yields no Substrate only logs a warning and keeps the current selection.
	/// </summary>
	private async Task LoadAndSetSubstrateAsync(IPreviewElement newSelectedSubstrate)
	{
		Substrate? substrate = await dataBrowserBizService.LoadElementAsync(newSelectedSubstrate, RamphastosCancellationToken).ConfigureAwait(false) as Substrate;
		if (substrate is null)
		{
			logger.Warn("No substrate available.");
			return;
		}

		SetSubstrate(substrate);
	}

	/// <summary>
	/// A substrate not yet listed is added first, so GetSelectedSubstrate can find it by Oid after
	/// selection; setting the Oid also persists it.
	/// </summary>
	private void SetSubstrate(Substrate? substrate)
	{
		if (substrate is null)
		{
			logger.Warn("Could not set substrate because it is null.");
			return;
		}
		if (Substrates.All(i => i?.Oid != substrate.Oid))
		{
			Substrates.Add(substrate);
		}
		SelectedSubstrateOid = substrate.Oid;
	}

    /// <summary>
    /// Builds a two-row sample of the colorant set's default binder and the chosen vehicle, filled
    /// with the colorant set's defaults, then runs solids and batch calculations on it. Returns
    /// null with no vehicle chosen, an unknown vehicle or no binder.
    /// </summary>
    private Sample? CreateSampleFromIngredient()
    {
        if (Guid.Empty == SelectedIngredientOid)
        {
            logger.DebugFormat("No Ingredient selected.");
			return null;
        }
        if (colorantSetWithCalibrationSamples?.ColorantSetIngredient?.FirstOrDefault(i => i.IngredientOid == SelectedIngredientOid)?.Ingredient is not { } ingredientOrNull)
        {
            logger.DebugFormat("Could not find ingredient '{0}'!", SelectedIngredientOid);
            CreateToastr(
                LiteralsResx.INVALID, LiteralsResx.ERROR, ToastModel.ToastrTypeEnum.Information,
			    ToastModel.ToastrMessageTypeEnum.ToastError);
			return null;
        }
        Ingredient ingredient = ingredientOrNull;


        if (colorantSetWithCalibrationSamples.DefaultBinder() is not { } binderOrNull)
        {
	        logger.DebugFormat("Could not find binder!");
	        RamphastosMessageBox.Show(LiteralsResx.INVALID, string.Empty);
			return null;
        }
        Ingredient binder = binderOrNull;

        FormulationParameters formulationParameters = CreateFormulationParameters();

        // The vehicle row gets the entered amount and the binder row the rest of 100, e.g. 30
        // gives 70 and 30; a null amount gives 100 and 0.
        double vehiclePart = IngredientAmount.GetValueOrDefault();
        double ingredientPart = 100 - vehiclePart;

        SolidRecipe ingredientRecipe =
            solidRecipeFactory.Create(0, binder, formulationParameters, null, null, null, null, null, null);
        SolidRecipe vehicleRecipe =
            solidRecipeFactory.Create(1, ingredient , formulationParameters, null, null, null, null, null, null);

		var amountType = GetCurrentAmountType();

        ingredientRecipe.SetAmount(ingredientPart, amountType.Enum);
        vehicleRecipe.SetAmount(vehiclePart,  amountType.Enum);

        // The sample takes the current substrate, viscosity and the colorant set's thickness,
        // topcoat, titer and optical contact (1 with contact, 0 without), with a fixed batch
        // amount of 100.
        Sample sample = sampleFactory.Create(
	        SampleType.ThicknessDefinition.EnumType,
	        /* myId */ string.Empty, /* name */ ingredient.Name, /* memo */ string.Empty,
	        dateTimeAdapter.UtcNow, dateTimeAdapter.UtcNow,
	        SampleLifeCycleStatus.Undefined,
	        [], substrate: GetSelectedSubstrate(),
	        colorimetrySampleType: COLORIMETRY_SAMPLE_TYPE.THICKNESS_DEFINITION ,
	        solidRecipes: [ingredientRecipe, vehicleRecipe], breakdowns: null,
            thickness: colorantSetWithCalibrationSamples.DefaultThickness,
	        viscosity: Viscosity,
	        topcoat: colorantSetWithCalibrationSamples.TopcoatThickness,
            titer: colorantSetWithCalibrationSamples.DefaultTiter,
	        contact: colorantSetWithCalibrationSamples.HasOpticalContact() ? 1 : 0,
	        selectedCalibration:false,  batchAmount: 100, metallic: null, concentration: null, renderCorrection: null,
	        formulationType: FORMULATION_TYPE.Manual, manuallyChanged: null,
	        samplingAmount: null, contrast: null, blobSample: null, customProperties: null);

        IPartialFormulation partialFormulation = CreatePartialFormulation();


        inkFormulationService.CalculateSolidsForSingleSampleForInks(partialFormulation, sample, formulationParameters, false, progress);
        inkFormulationService.CalculateBatchForSingleSampleForInks(partialFormulation, sample, formulationParameters, false, progress);

        // Warnings the calculation wrote into the sample as a serialized key-value string replace
        // Warning.
        var warnings = KeyValuePairs.FromSerialString(sample.SeWarning);
        Warning = warnings.ToString();

        return sample;
    }

    private double GetExpectedPercentageFromSample()
    {
        // Zero when no sample is selected or it has no vehicle row.
        return SelectedSample?.GetOrderedSolidRecipes()?
            .FirstOrDefault(i => i?.GetIngredientType() == IngredientType.Vehicle)?
            .GetAmount(GetCurrentAmountType().Enum) ?? 0;
    }

    private IPartialFormulation CreatePartialFormulation()
    {
	    // Always built from the colorant set without calibration samples, with an undefined
	    // coating type.
	    return formulationService.CreatePartialFormulation(colorantSetWithoutCalibrationSamples!, CoatingTypeEnum.Undefined);
    }

    private FormulationParameters CreateFormulationParameters()
    {
        // Starts from the colorant set's own parameters, then applies the dialog's viscosity,
        // unit, total amount, ink display type and weight mode.
        FormulationParameters formulationParameters = formulationParametersFactory.Create(colorantSetWithCalibrationSamples!);

        formulationParameters.Viscosity = Viscosity;
        formulationParameters.ViscosityUnit = ViscosityUnit.Unit;
        formulationParameters.SetAllAmounts(TotalAmount ?? 100);
        formulationParameters.InkDisplayType = InkDisplayType;
        formulationParameters.SetWeightMode(WeightMode.GetFromEnumOrDefault(WeightModeEnum));
		return formulationParameters;
    }


	private Substrate? GetSelectedSubstrate()
	{
		// Null when the stored Oid is not in the list, e.g. before a loaded substrate has been
		// added.
		return Substrates.FirstOrDefault(i => i.Oid == SelectedSubstrateOid);
	}

	private StdIlluminantObserver GetStdIlluminantObserver()
	{
		// Combines the application's default illuminant and observer into the pair used for color
		// previews.
		return StdIlluminantObserver.TryFromIllAndObs(colibriStatusPoco.DefaultStdIlluminant, colibriStatusPoco.DefaultStdObserver);
	}

    #endregion

    #region Toaster

    /// <summary>
    /// Errors are logged at error level and warnings at info level; info and success toasts are not
    /// logged. All are notification toasts titled with the calibration caption.
    /// </summary>
    private void DisplayToastrErrorMessage(string message, Exception? exception = null)
    {
        logger.Error(message);
        DisplayToastrMessage(message, ToastModel.ToastrMessageTypeEnum.ToastError, exception);
    }

    private void DisplayToastrWarningMessage(string message)
    {
        logger.Info(message);

        DisplayToastrMessage(message, ToastModel.ToastrMessageTypeEnum.ToastWarning);
    }

    private void DisplayToastrInfoMessage(string message)
    {
        DisplayToastrMessage(message, ToastModel.ToastrMessageTypeEnum.ToastInfo);
    }

    private void DisplayToastrSuccessMessage(string message)
    {
        DisplayToastrMessage(message, ToastModel.ToastrMessageTypeEnum.ToastSuccess);
    }

    private void DisplayToastrMessage(string message, ToastModel.ToastrMessageTypeEnum messageType, Exception? exception = null)
    {
        CreateToastr(
            message,
            LiteralsResx.ThicknessCalibration,
            ToastModel.ToastrTypeEnum.Notification,
            messageType, exception);
    }

    /// <summary>
    /// Only warning-type progress reports reach the user, by overwriting Warning; InfoType is
    /// compared by reference, so only that exact instance matches.
    /// </summary>
    private void ProgressInfoHandler(ProgressInformation progressInformation)
    {
		if(ReferenceEquals(progressInformation.InfoType, ProgressInfoType.Warning))
		{
			Warning = progressInformation.LogEntry;
		}
    }

    #endregion
}
