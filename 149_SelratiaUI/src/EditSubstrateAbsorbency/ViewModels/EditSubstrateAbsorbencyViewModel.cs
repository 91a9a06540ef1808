/*
 * Edits the absorbency factor of a substrate for an ink colorant set. It loads the substrate and
 * colorant set named by an AbsorbencyDefinition, offers calibration samples and base ingredients,
 * and builds a two-row solid sample (default binder plus the chosen ingredient) through the
 * formulation services. A spectrum, measured, averaged or taken from a library sample, is passed
 * with that recipe to ISubstrateAbsorbencyCalibrator4, and the returned factor is written back
 * into the definition. Substrate loading, colorant set loading and each recalculation take one
 * single-slot semaphore, so they never overlap. InitAsync must run first.
 */
using ObriLin.Core;
using ObriLin.Core.Commands;
using ObriLin.Core.MessageBox;
using ObriLin.Core.Notification;
using ObriLin.Core.Serialization;

using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.DbEntities.SampleAggregate.FormulationParametersBlob;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Converters;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.Tracking;
using Selratia.Domain.Tuples;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Extensions;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Localization.Abstractions;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.SpectroServer.Abstraction.Dto;
using Selratia.Specify.Domain.Models.ColorantSetAggregate;
using Selratia.Specify.Domain.Models.SampleAggregate;
using Selratia.Ui.Commands;
using Selratia.Ui.Factory;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Modal;
using Selratia.Ui.Modal.Models;
using Selratia.Domain;
using Selratia.Ui.Widgets.TargetOrSubstrateAveraging.ViewModels;
using Selratia.Ui.Widgets.ThicknessDefinitionSelection.ViewModels;

namespace Selratia.Ui.EditSubstrateAbsorbency.ViewModels
{
    public class EditSubstrateAbsorbencyViewModel : ColibriViewModel, IWindowName
    {
        /// <summary>
        /// Slot count of calculatingSemaphore; Loading compares against it, so with one slot
        /// Loading is true exactly while some operation holds the semaphore.
        /// </summary>
        private const int CalculatingSemaphoreCount = 1;

        /// <summary>
        /// Shared by SetSubstrateDataAsync, SetColorantSetAsync and ReCalcAbsorbencyAsync; a second
        /// caller waits until the holder releases in its finally block.
        /// </summary>
        private readonly SemaphoreSlim calculatingSemaphore = new(CalculatingSemaphoreCount, CalculatingSemaphoreCount);
        private readonly IColibriLogger logger;
        private readonly ISubstrateAbsorbencyCalibrator4 substrateAbsorbencyCalibrator4;
        private readonly ILibraryUiService libraryUiService;
        private readonly ISampleRepository sampleRepository;
        private readonly ISolidRecipeFactory solidRecipeFactory;
        private readonly ISampleFactory sampleFactory;
        private readonly IFormulationParametersFactory formulationParametersFactory;
        private readonly IFormulationService formulationService;
        private readonly IInkFormulationService inkFormulationService;
        private readonly IThicknessDefinitionService thicknessDefinitionService;
        private readonly ISubstrateRepository substrateRepository;
        private readonly IColorantSetWithCalibrationSamplesCache colorantSetWithCalibrationSamplesCache;
        private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
        private readonly IColibriStatusPoco colibriStatusPoco;
        private readonly IObjectFactory objectFactory;
        private readonly ISpectrumConditionFactory spectrumConditionFactory;
        private readonly IColorCoordinateCalculator colorCoordinateCalculator;
        private readonly IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter;
        private readonly ChangeSubstrateTechnologyCommand changeSubstrateTechnologyCommand;
        private readonly SolidRecipeSelectionDropDownUiElementFactory solidRecipeSelectionDropDownUiElementFactory;
        private readonly IProgress<ProgressInformation> progress;
        private ThicknessDefinitionSelectionViewModel thicknessDefinitionSelectionViewModel;
        private TargetOrSubstrateAveragingViewModel targetOrSubstrateAveragingViewModel;

        /// <summary>
        /// The averaging view model created here is only a starting instance;
        /// CreateAndInitializeTargetOrSubstrateAveragingViewModel disposes and replaces it for each
        /// new averaging session.
        /// </summary>
        public EditSubstrateAbsorbencyViewModel(IColibriLogger logger,
            ISubstrateAbsorbencyCalibrator4 substrateAbsorbencyCalibrator4,
            ILibraryUiService libraryUiService,
            ISampleRepository sampleRepository,
            ISolidRecipeFactory solidRecipeFactory,
            ISampleFactory sampleFactory,
            IFormulationParametersFactory formulationParametersFactory,
            IInkFormulationService inkFormulationService,
            IFormulationService formulationService,
            IThicknessDefinitionService thicknessDefinitionService,
            ISubstrateRepository substrateRepository,
            IColorantSetWithCalibrationSamplesCache colorantSetWithCalibrationSamplesCache,
            IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache,
            ThicknessDefinitionSelectionViewModel t,
            IColibriStatusPoco colibriStatusPoco,
            IObjectFactory objectFactory,
            ISpectrumConditionFactory spectrumConditionFactory,
            IColorCoordinateCalculator colorCoordinateCalculator,
            IOverWhiteAndBlackModelConverter overWhiteAndBlackModelConverter,
            ChangeSubstrateTechnologyCommand changeSubstrateTechnologyCommand,
            SolidRecipeSelectionDropDownUiElementFactory solidRecipeSelectionDropDownUiElementFactory)
        {
            WatchPropertyChanges = true;
            this.logger = logger;
            this.substrateAbsorbencyCalibrator4 = substrateAbsorbencyCalibrator4;
            this.libraryUiService = libraryUiService;
            this.sampleRepository = sampleRepository;
            this.solidRecipeFactory = solidRecipeFactory;
            this.sampleFactory = sampleFactory;
            this.formulationParametersFactory = formulationParametersFactory;
            this.inkFormulationService = inkFormulationService;
            this.formulationService = formulationService;
            this.thicknessDefinitionService = thicknessDefinitionService;
            this.substrateRepository = substrateRepository;
            this.colorantSetWithCalibrationSamplesCache = colorantSetWithCalibrationSamplesCache;
            this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
            targetOrSubstrateAveragingViewModel = objectFactory.Create<TargetOrSubstrateAveragingViewModel>();
            ThicknessDefinitionSelectionViewModel = t;
            this.colibriStatusPoco = colibriStatusPoco;
            this.objectFactory = objectFactory;
            this.spectrumConditionFactory = spectrumConditionFactory;
            this.colorCoordinateCalculator = colorCoordinateCalculator;
            this.overWhiteAndBlackModelConverter = overWhiteAndBlackModelConverter;
            this.changeSubstrateTechnologyCommand = changeSubstrateTechnologyCommand;
            this.solidRecipeSelectionDropDownUiElementFactory = solidRecipeSelectionDropDownUiElementFactory;
            // Progress<T> captures the SynchronizationContext current at construction and posts
            // ProgressInfoHandler there, so warnings reported by the formulation service reach
            // Warning on that context.
            progress = new Progress<ProgressInformation>(ProgressInfoHandler);
        }

        public ThicknessDefinitionSelectionViewModel ThicknessDefinitionSelectionViewModel
        {
            get => thicknessDefinitionSelectionViewModel;
            private set => SetValue(ref thicknessDefinitionSelectionViewModel, value);
        }

        /// <summary>
        /// CurrentCount drops from 1 to 0 while the semaphore is held, so any running load or
        /// recalculation makes this true.
        /// </summary>
        public bool Loading => calculatingSemaphore.CurrentCount < CalculatingSemaphoreCount;

        public string SubstrateName => substrate?.Name ?? "";

        /// <summary>
        ///     Technology expects on Substrate
        /// </summary>
        public SAMPLE_TECHNOLOGY? SubstrateTechnology => substrate?.TechnologyType?.EnumType;

        /// <summary>
        /// Only UncoatedPaper counts as valid; with no substrate loaded the comparison is against
        /// null and yields false.
        /// </summary>
        public bool ValidTechnology => substrate?.Technology == SAMPLE_TECHNOLOGY.UncoatedPaper;

        public IReadOnlyCollection<SampleTechnologyType> SampleTechnologyTypes => SampleTechnologyType.ALL_SUBSTRATE_TECHNOLOGIES;

        /// <summary>
        /// False both when no colorant set is loaded and when the set reports false or null.
        /// </summary>
        public bool HasViscosity => colorantSetWithCalibrationSamples?.HasViscosity == true;

        [RamphastosWatchOnClient()]
        public double? Viscosity
        {
            // An unset field falls back to the colorant set default, so after a colorant set loads
            // the UI shows its DefaultViscosity until the user types a value.
            get => viscosity ?? colorantSetWithoutCalibrationSamples?.DefaultViscosity;
            set
            {
                SetValue(ref viscosity, value);

                // Every input setter rebuilds the synthetic sample so recipe amounts and warnings
                // follow the new input at once; the absorbency itself is not recalculated here.
                SelectedSample = CreateSampleFromIngredient();
            }
        }

        [RamphastosWatchOnClient()]
        public double? TotalAmount
        {
            // A null total is shown and used as 100, matching the fallback in
            // CreateFormulationParameters.
            get => totalAmount ?? 100d;
            set
            {
                SetValue(ref totalAmount, value);

                SelectedSample = CreateSampleFromIngredient();
            }
        }

        [RamphastosWatchOnClient()]
        public VISCOSITY_UNIT? ViscosityUnit
        {
            // Resolution order: explicit user choice, then the colorant set default unit, then the
            // global default unit object.
            get => viscosityUnit ?? (colorantSetWithoutCalibrationSamples?.GetDefaultViscosityUnit() ?? ViscosityUnitObject.Default())?.Unit;
            set
            {
                SetValue(ref viscosityUnit, value);

                SelectedSample = CreateSampleFromIngredient();
            }
        }

        public ViscosityUnitObject ViscosityUnitObject => ViscosityUnitObject.FromEnumOrDefault(ViscosityUnit);

        public IReadOnlyCollection<ViscosityUnitObject> AllViscosityUnitObjects => ViscosityUnitObject.AllViscosityUnitObjects;


        /// <summary>
        /// Rebuilt on every read from the current SelectedSample, which is why the SelectedSample
        /// setter raises this property; with no sample an empty collection is wrapped.
        /// </summary>
        public IReadOnlyCollection<InkSolidRecipeUiModel> ProductionSolidRecipes => InkSolidRecipeUiModel.Create(SelectedSample?.SolidRecipes ?? new ManualTrackingCollection<SolidRecipe>(),
            GetCurrentAmountType());

        /// <summary>
        /// A null InkDisplayType falls back to the default display type, so amounts are always read
        /// and written in some defined AmountType.
        /// </summary>
        private AmountType GetCurrentAmountType() => AmountType.GetAmountTypeFromInkDisplayType(InkDisplayType ?? InkDisplayTypeSafe.Default().EnumType);


        [RamphastosWatchOnClient()]
        public INK_DISPLAY_TYPE? InkDisplayType
        {
            get => inkDisplayType;
            set
            {
                SetValue(ref inkDisplayType, value);
                SelectedSample = CreateSampleFromIngredient();
                // ShowWeightMode depends on this value but is computed, so it needs its own
                // notification.
                OnPropertyChanged(nameof(ShowWeightMode));
            }
        }

        [RamphastosWatchOnClient()]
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
        /// Only the LAB display type shows the weight mode choice.
        /// </summary>
        public bool ShowWeightMode => InkDisplayType == INK_DISPLAY_TYPE.LAB;


        public string Warning
        {
            get => warning;
            private set => SetValue(ref warning, value);
        }

        [RamphastosWatchOnClient()]
        public Guid SelectedSpectrumConditionOid
        {
            get
            {
                // Lazily defaults to the first condition when nothing is chosen yet; the field is
                // written directly, so no change notification is raised by this read.
                if (selectedSpectrumConditionOid == Guid.Empty && SpectrumConditions.Count > 0)
                {
                    selectedSpectrumConditionOid = SpectrumConditions.FirstOrDefault()?.Oid ?? Guid.Empty;
                }

                return selectedSpectrumConditionOid;
            }

            set => SetValue(ref selectedSpectrumConditionOid, value);
        }

        /// <summary>
        ///     selectedSpectrumConditionOid contains pre-selection on initializing and can be used as default condition, but the
        ///     user is free to change the selection.
        /// </summary>
        private SpectrumCondition GetSelectedSpectrumCondition() => SpectrumConditions?.FirstOrDefault(i => i.Oid == SelectedSpectrumConditionOid) ??
                                                                    SpectrumConditions.FirstOrDefault();

        /// <summary>
        /// The attribute lists only Oid and TransientDisplayName of each SpectrumCondition.
        /// </summary>
        [SyncOnly(new[] { nameof(SpectrumCondition.Oid), nameof(SpectrumCondition.TransientDisplayName) })]
        public ImprovedObservableCollection<SpectrumCondition> SpectrumConditions
        {
            get => spectrumConditions;
            private set => SetValue(ref spectrumConditions, value);
        }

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

        [RamphastosWatchOnClient()]
        public bool OnlyRecommended
        {
            get => onlyRecommended;
            set
            {
                SetValue(ref onlyRecommended, value);
                // The choice is stored in user state so SetColorantSetDataAsync restores it the
                // next time a colorant set is loaded.
                var s = objectFactory.Create<IUserState>();
                s.AbsorbencyDefinitionEditorSettings.ShowOnlyRecommendedCalibrationSamples = value;
            }
        }


        [RamphastosWatchOnClient()]
        public Guid CalibrationSampleOid
        {
            get => calibrationSampleOid;
            set
            {
                SetValue(ref calibrationSampleOid, value);

                // calibrationSamples and allCalibrationSamples are filled in step by
                // GetCalibrationSamplesAsDropDown, so the same Oid finds the drop-down entry and
                // the Sample; SingleOrDefault throws if an Oid appears twice.
                SelectedItem = calibrationSamples.SingleOrDefault(c => c.Oid == value);

                SelectedSample = allCalibrationSamples.SingleOrDefault(c => c.Oid == value);

                var s = objectFactory.Create<IUserState>();
                s.AbsorbencyDefinitionEditorSettings.LastSelectedCalibrationSampleOid = value;

                // The base ingredient of the calibration sample drives the rest of this setter:
                // its amount becomes IngredientAmount and its ingredient becomes
                // SelectedIngredientOid.
                var baseIngredient = SelectedSample?.GetOrderedSolidRecipes()?.FirstOrDefault(i => i.GetIngredientType() == IngredientType.Base);
                if (baseIngredient == null)
                {
                    logger.WarnFormat("Selected sample '{0}' ({1}) has no colorant!", calibrationSampleOid, SelectedSample?.Name ?? "<?>");
                }

                // Runs the batch calculation on the calibration sample itself so its amounts are
                // filled before GetAmount reads them below.
                if (SelectedSample != null)
                {
                    var formulationParameters = CreateFormulationParameters();
                    var partialFormulation = CreatePartialFormulation();
                    inkFormulationService.CalculateBatchForSingleSampleForInks(partialFormulation, SelectedSample, formulationParameters, false, progress);
                }

                // Writing the field, not IngredientAmount, avoids starting a background
                // recalculation; only the notification is raised by hand.
                ingredientAmount = baseIngredient?.GetAmount(GetCurrentAmountType().Enum);
                OnPropertyChanged(nameof(IngredientAmount));
                // This setter replaces SelectedSample with the synthetic sample built from the
                // ingredient, using the amount read above. Example: a calibration sample with 25
                // of its base ingredient gives a new sample with 25 of that ingredient and 75 of
                // the binder.
                SelectedIngredientOid = baseIngredient?.IngredientOid ?? Guid.Empty;
            }
        }


        public Guid SelectedIngredientOid
        {
            get => selectedIngredientOid;
            set
            {
                SetValue(ref selectedIngredientOid, value);

                SelectedSample = CreateSampleFromIngredient();
            }
        }

        public double? IngredientAmount
        {
            get => ingredientAmount;
            set
            {
                SetValue(ref ingredientAmount, value);

                SelectedSample = CreateSampleFromIngredient();
                // Fire-and-forget recalculation on the thread pool; ReCalcAbsorbencyAsync catches
                // and shows its own exceptions and waits on the semaphore if another operation is
                // running.
                _ = Task.Run(ReCalcAbsorbencyAsync);
            }
        }

        public bool Calibrating => Loading;

        public bool HasUnsavedChanges => substrate?.TrackingState == TrackingState.Modified;

        public string ColorantSetName => colorantSetWithoutCalibrationSamples?.Name ?? "";

        /// <summary>
        /// Needs a loaded substrate and both variants of the colorant set, and no operation holding
        /// the semaphore.
        /// </summary>
        public bool CanCalibrate => !Calibrating && substrate != null && colorantSetWithCalibrationSamples != null && colorantSetWithoutCalibrationSamples != null;

        public double? AbsorbencyFactor
        {
            get => absorbencyDefinition?.Factor;
            set
            {
                // Without a definition the value is dropped, yet the notifications below still
                // fire, so the UI rereads a null factor.
                if (absorbencyDefinition != null)
                {
                    absorbencyDefinition.Factor = value;
                }

                OnPropertyChanged(nameof(AbsorbencyFactor));
                OnPropertyChanged(nameof(DisplayAbsorbencyFactor));
                OnPropertyChanged(nameof(HasUnsavedChanges));
            }
        }

        /// <summary>
        /// Null and NaN both display as invalid; otherwise two decimals and a percent sign, e.g.
        /// 12.3 shows as 12.30% (decimal separator per current culture).
        /// </summary>
        public string DisplayAbsorbencyFactor => double.IsNaN(AbsorbencyFactor ?? double.NaN) ? "invalid" : $"{AbsorbencyFactor:F2}%";

        public string MeasurementColorPreview
        {
            get => measurementColorPreview;
            private set => SetValue(ref measurementColorPreview, value);
        }

        public SolidRecipeSelectionDropDownUiElement SelectedItem
        {
            get => selectedItem;
            private set => SetValue(ref selectedItem, value);
        }

        [RamphastosWatchOnClient()]
        public Sample SelectedSample
        {
            get => selectedSample;
            private set
            {
                SetValue(ref selectedSample, value);
                OnPropertyChanged(nameof(ProductionSolidRecipes));
            }
        }

        private double[] MeasuredSpectrum
        {
            get => measuredSpectrum;
            set
            {
                // The field is stored before the preview is computed, so a failing preview still
                // leaves the spectrum available to ReCalcAbsorbencyAsync; the previous preview
                // text remains in that case.
                measuredSpectrum = value;
                try
                {
                    // The preview uses the default illuminant and observer from the status object
                    // and treats the spectrum as not bandpass corrected.
                    MeasurementColorPreview = colorCoordinateCalculator.ColorPreview([measuredSpectrum], [], GetStdIlluminantObserver(), BandpassCorrectedState.NotCorrected);
                }
                catch (Exception ex)
                {
                    ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.BIZ, nameof(MeasuredSpectrum));
                }
            }
        }

        /// <summary>
        ///     Command to select a sample from colibri database to measure against.
        /// </summary>
        public RamphastosVoidCommand SelectSampleCommand => selectSampleCommand ?? CreateCommand(ref selectSampleCommand, async () =>
        {
            // The library modal calls OnSampleSelectedAsync on selection; the chosen sample's
            // spectrum then replaces MeasuredSpectrum.
            try
            {
                await libraryUiService.SelectSampleFromModalLibraryAsync(this, OnSampleSelectedAsync, null, RamphastosCancellationToken)
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.BIZ, nameof(SelectSampleCommand));
            }
        }, nameof(SelectSampleCommand));

        /// <summary>
        ///     Command to measure a sample with the spectrometer and define an absorbency factor.
        /// </summary>
        public RamphastosVoidCommand MeasureCommand => measureCommand ?? CreateCommand(ref measureCommand, async () =>
        {
            // MeasureAsync signals success with a null or empty message; any other text leads to
            // the error box and log entry.
            try
            {
                var errorMessage = await MeasureAsync(RamphastosCancellationToken).ConfigureAwait(false);
                if (string.IsNullOrEmpty(errorMessage))
                {
                    return;
                }

                RamphastosMessageBox.Show(LiteralsResx.ERROR, "", MessageBoxButtons.Ok);
                logger.Error("Measurement was not successful.");
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.BIZ, nameof(MeasureCommand));
            }
        }, nameof(MeasureCommand));

        public RamphastosVoidCommand CorrectWrongSubstrateTechnologyCommand => correctWrongSubstrateTechnologyCommand ?? CreateCommand(ref correctWrongSubstrateTechnologyCommand, async () =>
        {
            // Sets the substrate technology to UncoatedPaper, the only value ValidTechnology
            // accepts. If no substrate is loaded, substrate.Oid throws and the exception reaches
            // ShowErrorAndLogDetails.
            try
            {
                await changeSubstrateTechnologyCommand.ExecuteAsync(
                        new ChangeSubstrateTechnologyCommand.Parameters(substrate.Oid, SampleTechnologyType.UncoatedPaper), RamphastosCancellationToken)
                    .ConfigureAwait(false);
                // Reloads the substrate so SubstrateName, ValidTechnology and SubstrateTechnology
                // reflect the stored change.
                await SetSubstrateDataAsync(substrate.Oid).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.BIZ, nameof(CorrectWrongSubstrateTechnologyCommand));
            }
        }, nameof(CorrectWrongSubstrateTechnologyCommand));

        /// <summary>
        /// Window title: the definition name followed by the editor title once a definition is set,
        /// otherwise the editor title alone.
        /// </summary>
        public string TryGetName()
        {
            if (absorbencyDefinition != null)
            {
                return absorbencyDefinition.Name + " - " + LiteralsResx.EditSubstrateAbsorbencyCalibration;
            }

            return LiteralsResx.EditSubstrateAbsorbencyCalibration;
        }

        public async Task InitAsync(AbsorbencyDefinition newAbsorbencyDefinition)
        {
            try
            {
                // A null definition throws here and ends up in the catch block, so nothing is
                // loaded.
                Check.ArgumentNullCheck(newAbsorbencyDefinition, nameof(newAbsorbencyDefinition), nameof(InitAsync));

                absorbencyDefinition = newAbsorbencyDefinition;


                // Raised before the loads so the stored factor shows while substrate and colorant
                // set are still loading.
                OnPropertyChanged(nameof(AbsorbencyFactor));
                OnPropertyChanged(nameof(DisplayAbsorbencyFactor));
                OnPropertyChanged(nameof(HasUnsavedChanges));

                // Substrate is loaded before the colorant set because loading the colorant set
                // selects an ingredient, and CreateSampleFromIngredient passes the substrate into
                // the new sample. Each call takes and releases the semaphore on its own.
                await SetSubstrateDataAsync(absorbencyDefinition.SubstrateOid).ConfigureAwait(false);
                await SetColorantSetAsync(absorbencyDefinition.ColorantSetOid).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.BIZ, nameof(InitAsync));
            }
        }

        public async Task SetSubstrateDataAsync(Guid substrateOid)
        {
            var waitSuccess = false;
            try
            {
                // A timeout of -1 waits without limit; cancellation throws instead, leaving
                // waitSuccess false so finally does not release a slot that was never taken.
                waitSuccess = await calculatingSemaphore.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);

                var loadedSubstrate = await substrateRepository.GetSingleAsync(substrateOid, RamphastosCancellationToken).ConfigureAwait(false);
                // A missing substrate is only logged; null is still stored, so SubstrateName
                // becomes empty and ValidTechnology false.
                if (loadedSubstrate == null)
                {
                    logger.WarnFormat("Could not find substrate '{0}'.", substrateOid);
                }

                substrate = loadedSubstrate;

                OnPropertyChanged(nameof(SubstrateName));
                OnPropertyChanged(nameof(ValidTechnology));
                OnPropertyChanged(nameof(SubstrateTechnology));
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.BIZ, nameof(SetSubstrateDataAsync));
            }
            finally
            {
                if (waitSuccess)
                {
                    _ = calculatingSemaphore.Release();
                    OnPropertyChanged(nameof(Loading));
                }
            }
        }

        private async Task SetColorantSetDataAsync(ColorantSet newColorantSetWithCalibrationSamples, ColorantSet newColorantSetWithoutCalibrationSamples)
        {
            // Clears the measurement so a spectrum from the previous colorant set cannot be used
            // with the new one; the field is reset without running the preview.
            MeasurementColorPreview = "";
            WeightModeEnum = WeightMode.WeightModeEnum.Undefined;
            measuredSpectrum = null;

            // If either cache lookup failed the editor is reset to an empty state instead of
            // mixing one loaded variant with a missing one.
            if (newColorantSetWithCalibrationSamples == null || newColorantSetWithoutCalibrationSamples == null)
            {
                logger.Debug("Reset thickness definition calibration.");
                colorantSetWithCalibrationSamples = null;
                colorantSetWithoutCalibrationSamples = null;
                calibrationSamples.Clear();
                IngredientsForSelection.Clear();
                MeasuredSpectrum = null;
                SelectedSample = null;
                InkDisplayType = null;
                ThicknessDefinitionSelectionViewModel.Clear();

                OnPropertyChanged(nameof(ProductionSolidRecipes));
                OnPropertyChanged(nameof(HasViscosity));
                OnPropertyChanged(nameof(TotalAmount));
                OnPropertyChanged(nameof(Viscosity));
                OnPropertyChanged(nameof(ViscosityUnit));
                return;
            }

            // Set before the new colorant sets are stored, so the setter's sample rebuild runs
            // against the previously stored set or finds none.
            InkDisplayType = newColorantSetWithoutCalibrationSamples.DefaultInkDisplayType;

            // Two variants of the same colorant set are kept: the one with calibration samples
            // feeds the drop-downs, ingredients and formulation parameters, the one without them
            // feeds the partial formulation, viscosity defaults and the calibrator.
            colorantSetWithCalibrationSamples = newColorantSetWithCalibrationSamples;
            colorantSetWithoutCalibrationSamples = newColorantSetWithoutCalibrationSamples;

            var s = objectFactory.Create<IUserState>();
            // Restores the saved filter choice; the setter writes the same value back to user
            // state.
            OnlyRecommended = s.AbsorbencyDefinitionEditorSettings.ShowOnlyRecommendedCalibrationSamples;

            CalibrationSamples = [];
            // Fills CalibrationSamples and selects one; that selection sets IngredientAmount and
            // SelectedIngredientOid through the CalibrationSampleOid setter.
            GetCalibrationSamplesAsDropDown(colorantSetWithCalibrationSamples);

            IngredientsForSelection = [];
            GetIngredientsAsDropDown(colorantSetWithCalibrationSamples);

            SpectrumConditions = [];
            SpectrumConditions.AddRange(colorantSetWithCalibrationSamples.CollectDistinctSpectrumConditions());
            // Preselects the first distinct spectrum condition of the set, or Guid.Empty when the
            // set has none.
            SelectedSpectrumConditionOid = SpectrumConditions?.FirstOrDefault()?.Oid ?? Guid.Empty;

            await ThicknessDefinitionSelectionViewModel.InitAsync(colorantSetWithCalibrationSamples.Oid, 1, Guid.Empty).ConfigureAwait(false);

            OnPropertyChanged(nameof(TotalAmount));
            OnPropertyChanged(nameof(HasViscosity));
            OnPropertyChanged(nameof(Viscosity));
            OnPropertyChanged(nameof(ViscosityUnit));
        }

        /// <summary>
        /// Every incoming measurement goes to the averaging flow instead of straight into
        /// MeasuredSpectrum.
        /// </summary>
        public override MeasurementReceivedHandler MeasurementReceived(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum) =>
            TryToAverage(sampleList, spectroPipelineSourceEnum);

        private async Task SetColorantSetAsync(Guid newColorantSetOid)
        {
            var waitSuccess = false;
            try
            {
                // Same wait and release pattern as SetSubstrateDataAsync; here Loading is also
                // raised right after the slot is taken so the UI shows the busy state during the
                // cache lookups.
                waitSuccess = await calculatingSemaphore.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);

                OnPropertyChanged(nameof(Loading));

                // Both caches are queried with the same Oid; a null from either one makes
                // SetColorantSetDataAsync reset the editor.
                var selectedColorantSetWithoutCalibrationSamples = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(newColorantSetOid, RamphastosCancellationToken).ConfigureAwait(false);
                var selectedColorantSetWithCalibrationSamples = await colorantSetWithCalibrationSamplesCache.GetColorantSetByOidAsync(newColorantSetOid, RamphastosCancellationToken).ConfigureAwait(false);
                await SetColorantSetDataAsync(selectedColorantSetWithCalibrationSamples, selectedColorantSetWithoutCalibrationSamples).ConfigureAwait(false);

                OnPropertyChanged(nameof(ColorantSetName));
                OnPropertyChanged(nameof(CanCalibrate));
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.BIZ, nameof(SetColorantSetAsync));
            }
            finally
            {
                if (waitSuccess)
                {
                    _ = calculatingSemaphore.Release();
                    OnPropertyChanged(nameof(Loading));
                }
            }
        }

        private void GetCalibrationSamplesAsDropDown(ColorantSet colorantSet)
        {
            // allCalibrationSamples and CalibrationSamples are rebuilt together so index and Oid
            // correspondence holds for the CalibrationSampleOid setter.
            allCalibrationSamples.Clear();
            SelectedSample = null;
            CalibrationSamples = [];

            // Recommended Oids go into a set so each sample's recommendation check below is a hash
            // lookup.
            var recommendedSamples = new HashSet<Guid>(
                thicknessDefinitionService.RecommendCalibrationSamples(colorantSet).Select(i => i.Oid));

            // Entries are ordered by ingredient name, then by sample name within an ingredient,
            // and each entry is labelled with the ingredient name.
            foreach (var ingredient in colorantSet.ColorantSetIngredient.OrderBy(csi => csi.Ingredient.Name))
            {
                var item = ingredient.Ingredient;
                foreach (var icalibration in item.IngredientCalibrations.OrderBy(ic => ic.Sample.Name))
                {
                    var sample = icalibration.Sample;
                    var dropDownSample = CreateDropDownSample(sample, item.Name);
                    dropDownSample.IsRecommended = recommendedSamples.Contains(sample.Oid);

                    CalibrationSamples.Add(dropDownSample);
                    allCalibrationSamples.Add(sample);
                }
            }

            var s = objectFactory.Create<IUserState>();
            var lastSelectedCalibrationSampleOid = s.AbsorbencyDefinitionEditorSettings.LastSelectedCalibrationSampleOid;
            // Selection priority: the last selected sample stored in user state if it is still in
            // the list; otherwise a non-empty current Oid is kept; otherwise the first recommended
            // entry; otherwise the first entry; otherwise Guid.Empty.
            if (lastSelectedCalibrationSampleOid != Guid.Empty)
            {
                var lastSelectedItem = calibrationSamples.FirstOrDefault(i => i.Oid == lastSelectedCalibrationSampleOid);
                if (lastSelectedItem != null)
                {
                    CalibrationSampleOid = lastSelectedItem.Oid;
                }
            }

            // Also reached when the restore above succeeded, so the recommendation fallback runs
            // only when no sample is chosen.
            if (CalibrationSampleOid != Guid.Empty)
            {
                OnPropertyChanged(nameof(CalibrationSampleOid));
                return;
            }

            // Example: entries A (not recommended), B (recommended), C with nothing stored and no
            // current Oid; B is selected, not A.
            var recommendedSample = calibrationSamples.FirstOrDefault(item => item.IsRecommended);
            if (recommendedSample != null)
            {
                CalibrationSampleOid = recommendedSample.Oid;
            }
            else
            {
                CalibrationSampleOid = calibrationSamples.Count > 0 ? CalibrationSamples[0].Oid : Guid.Empty;
            }
        }

        private void GetIngredientsAsDropDown(ColorantSet colorantSet)
        {
            ingredientsForSelection.Clear();
            IngredientsForSelection = [];

            // Only Base ingredients are offered, in colorant set order; binders and other types
            // are left out of the ingredient drop-down.
            var ingredientsAccordingToFilter = colorantSet.ColorantSetIngredient.Where(i => (i.Ingredient.IngredientType == IngredientType.Base)).Select(i => i.Ingredient).ToArray();

            foreach (var ingredient in ingredientsAccordingToFilter)
            {
                IngredientsForSelection.Add(solidRecipeSelectionDropDownUiElementFactory.Create(ingredient));
            }
        }

        private SolidRecipeSelectionDropDownUiElement CreateDropDownSample(Sample sample, string nameOverride)
        {
            // Amounts of the drop-down entry are taken in Formulation amount type, independent of
            // the current ink display type.
            var all = solidRecipeSelectionDropDownUiElementFactory.Create(sample, sample.Oid, nameOverride, sample.ColorPreview, AmountType.Formulation.Enum);

            foreach (var row in sample.SolidRecipes)
            {
                if (string.IsNullOrWhiteSpace(row.ColorPreview))
                {
                    // SolidRecipes for calibration samples does not contain a ColorPreview
                    // and we will take it from the colorant set ingredient if the ColorPreview is empty.
                    var matchingIngredient = colorantSetWithCalibrationSamples.ColorantSetIngredient.FirstOrDefault(i => i.IngredientOid == row.IngredientOid)?.Ingredient;

                    // This writes into the sample's own solid recipe rows, so the filled preview
                    // remains on the cached sample for later use.
                    row.ColorPreview = matchingIngredient?.DisplayColorOverWhiteBlack;
                }

                // Sometimes there are several color preview values
                // we are only interested in the white over black value which should be contained at the first position
                var splitColor = row.ColorPreview?.Split(';', ',');
                // Split of a non-null string returns at least one element, so a non-null preview
                // is always cut to its first segment; e.g. x;y,z becomes x. A null preview stays
                // null.
                if (splitColor is { Length: > 0 })
                {
                    row.ColorPreview = splitColor[0];
                }
            }

            return all;
        }

        private async Task ReCalcAbsorbencyAsync()
        {
            var waitSuccess = false;
            try
            {
                // Preconditions are checked before taking the semaphore, so a call with missing
                // inputs returns at once without blocking behind another operation.
                if (selectedSample == null)
                {
                    logger.Debug("No sample selected.");
                    return;
                }

                if (IngredientAmount == null)
                {
                    logger.Debug("No IngredientAmount given.");
                    return;
                }

                if (MeasuredSpectrum == null)
                {
                    logger.Debug("No measurement - no substrate absorbency calculation.");
                    return;
                }

                waitSuccess = await calculatingSemaphore.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);

                OnPropertyChanged(nameof(Loading));

                // A colorant set that uses viscosity needs both a value and a unit; since
                // Viscosity falls back to the set default, this fires only when neither the user
                // nor the set supplies one.
                if (colorantSetWithCalibrationSamples.HasViscosity == true &&
                    (Viscosity == null || ViscosityUnit == null))
                {
                    logger.Warn("Cannot calculate Viscosity, it is missing in the ColorantSet!");
                    ShowError(LiteralsResx.MissingViscosity, LiteralsResx.ERROR);
                    return;
                }

                // Runs synchronously while the semaphore is held, so no load or second
                // recalculation can change the colorant set or substrate during the calculation.
                ReCalcInternal();
            }
            catch (Exception ex)
            {
                ShowErrorAndLogDetails(logger, ex, ColibriModule.ColibriModuleEnum.BIZ, nameof(ReCalcAbsorbencyAsync));
            }
            finally
            {
                if (waitSuccess)
                {
                    _ = calculatingSemaphore.Release();
                    OnPropertyChanged(nameof(Loading));
                }
            }
        }

        private void ReCalcInternal()
        {
            // ToArray copies the spectrum, so the calibrator works on a snapshot even if
            // MeasuredSpectrum is replaced meanwhile.
            var spectrum = MeasuredSpectrum.ToArray();

            // Builds a fresh sample from the current inputs only to find the Oid of its first Base
            // row; this also runs the formulation calculation again and updates Warning, but
            // SelectedSample is not replaced.
            var ingredient = CreateSampleFromIngredient()?.SolidRecipes.First(i => i.IngredientType == IngredientType.Base).IngredientOid ?? Guid.Empty;
            if (ingredient == Guid.Empty)
            {
                logger.Debug("No ingredient selected. Cannot define substrate absorbency.");
                return;
            }

            var thickness = ThicknessDefinitionSelectionViewModel.InkFilmThickness ?? double.NaN;

            // GetExpectedPercentageFromSample returns 0 rather than NaN when no base row exists,
            // so the NaN check below only stops the run when GetAmount itself yields NaN.
            var expectedPercentage = GetExpectedPercentageFromSample();

            if (double.IsNaN(thickness))
            {
                logger.Debug("Thickness is not defined. Cannot define substrate absorbency");
                return;
            }

            if (double.IsNaN(expectedPercentage))
            {
                logger.Debug("expectedPercentage is not defined. Cannot define substrate absorbency");
                return;
            }

            // The calibrator gets a new Progress with no handler, so its progress reports do not
            // reach Warning; the selected spectrum condition falls back to the first one when the
            // stored Oid matches none.
            var (pNewAbsorbencyFactor, pMessage, pWarnings) = substrateAbsorbencyCalibrator4.CalculateSubstrateAbsorbency(
                spectrum, expectedPercentage, ingredient, colorantSetWithoutCalibrationSamples, substrate,
                GetSelectedSpectrumCondition(),
                colorantSetWithoutCalibrationSamples.GetInkDisplayTypeOrDefault(),
                ViscosityUnitObject,
                Viscosity,
                thickness,
                new Progress<ProgressInformation>(),
                RamphastosCancellationToken);
            var newAbsorbencyFactor = pNewAbsorbencyFactor;
            var message = pMessage;

            // Each warning from the calibrator becomes its own toast, using the warning's name as
            // title.
            foreach (var warning in pWarnings)
            {
                ShowWarning(warning.Description, warning.Name);
            }

            ShowInfo(message, LiteralsResx.SubstrateAbsorbencyCalibration);
            // NaN from the calibrator is stored as null, which DisplayAbsorbencyFactor shows as
            // invalid; the setter also writes the value into the definition.
            AbsorbencyFactor = !double.IsNaN(newAbsorbencyFactor) ? newAbsorbencyFactor : null;
        }

        /// <summary>
        /// Reads the base ingredient amount of SelectedSample in the current amount type; this is
        /// the amount the user set through IngredientAmount, passed to the calibrator as the
        /// expected percentage.
        /// </summary>
        private double GetExpectedPercentageFromSample() =>
            SelectedSample?.GetOrderedSolidRecipes()?.FirstOrDefault(i => i?.GetIngredientType() == IngredientType.Base)?.GetAmount(GetCurrentAmountType().Enum) ?? 0;

        private async Task OnSampleSelectedAsync(object sender, ElementSelectedEventArgs e)
        {
            // Only the first element of the library selection is forwarded.
            await libraryUiService.SelectSingleSampleAsync(this, e.Elements.FirstOrDefault(), OnSingleSampleSelectedAsync, RamphastosCancellationToken).ConfigureAwait(false);
        }

        private async Task OnSingleSampleSelectedAsync(object sender, ElementSelectedEventArgs e)
        {
            // Close the modal dialog for the library before we push a new modal properly!
            var delayTask = SleepService.WaitForModalDialogAnimationAsync(RamphastosCancellationToken);

            // The animation delay started above keeps running on the early-return paths; it is
            // awaited only after a spectrum is applied.
            var selected = e.Elements.FirstOrDefault();
            if (selected == null)
            {
                logger.Debug("No sample selected.");
                return;
            }

            var sample = await sampleRepository.GetSingleAsync(selected.Oid, RamphastosCancellationToken).ConfigureAwait(false);
            if (sample == null)
            {
                logger.Warn("No sample available.");
                return;
            }

            // A wildcard facts condition lets the converter take the sample's measurement without
            // restricting the spectrum format.
            var factsCondition = spectrumConditionFactory.CreateFactsCondition(spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard));
            var model = overWhiteAndBlackModelConverter.Convert(sample, factsCondition);
            // A null model means the sample has no measurement the converter can use; the user is
            // told which condition was searched and the current spectrum is kept.
            if (model == null)
            {
                var sampleInfo = factsCondition.FactsDisplayString();
                ShowInfo(string.Format(LiteralsResx.NoMeasurementForCondition0, sampleInfo), LiteralsResx.Info);
                return;
            }

            var defaultSpectrum = model.GetDefaultSpectrum();
            MeasuredSpectrum = defaultSpectrum;
            // Setting MeasuredSpectrum refreshes the preview first, then the recalculation runs in
            // the background under the semaphore.
            _ = Task.Run(ReCalcAbsorbencyAsync);

            await delayTask.ConfigureAwait(false);
        }

        /// <summary>
        /// Holds the Sample objects behind CalibrationSamples, filled in the same loop so both
        /// collections contain the same Oids.
        /// </summary>
        private readonly ImprovedObservableCollection<Sample> allCalibrationSamples = [];

        private ImprovedObservableCollection<SpectrumCondition> spectrumConditions = [];

        private ImprovedObservableCollection<SolidRecipeSelectionDropDownUiElement> calibrationSamples = [];

        private ImprovedObservableCollection<SolidRecipeSelectionDropDownUiElement> ingredientsForSelection = [];
        private ColorantSet colorantSetWithCalibrationSamples;

        private ColorantSet colorantSetWithoutCalibrationSamples;
        private double? viscosity;
        private double? totalAmount;
        private VISCOSITY_UNIT? viscosityUnit;
        private INK_DISPLAY_TYPE? inkDisplayType;
        private WeightMode.WeightModeEnum weightModeEnum;

        private string warning;

        private Guid selectedSpectrumConditionOid;

        /// <summary>
        /// Starts true; SetColorantSetDataAsync replaces it with the value saved in user state.
        /// </summary>
        private bool onlyRecommended = true;

        private Guid calibrationSampleOid;

        private Guid selectedIngredientOid;

        private double? ingredientAmount;

        private string measurementColorPreview;

        private SolidRecipeSelectionDropDownUiElement selectedItem;

        private Substrate substrate;

        private AbsorbencyDefinition absorbencyDefinition;

        private Sample selectedSample;

        private double[] measuredSpectrum;

        private RamphastosVoidCommand selectSampleCommand;
        private RamphastosVoidCommand measureCommand;
        private RamphastosVoidCommand correctWrongSubstrateTechnologyCommand;

        /// <summary>
        /// The ink display types offered by this editor: print-ready ink and heavy ink only.
        /// </summary>
        public readonly IReadOnlyCollection<InkDisplayTypeSafe> InkDisplayTypes =
        [
            InkDisplayTypeSafe.PrintReadyInk,
            InkDisplayTypeSafe.HeavyInk
        ];

        public readonly IReadOnlyCollection<WeightMode> WeightModes = WeightMode.WeightModesForIndustry(IndustryTypeSafe.Inks);

        /// <summary>
        /// True only when the top modal of the root's modal stack is the averaging dialog; any
        /// other modal on top, or a root without a modal stack, gives false.
        /// </summary>
        private bool AverageMeasurementModalVisible => (Root as IModalStackProvider)?.ModalStackViewModel?.GetTopModal()?.ModalDialogViewModel is IModalAverageTargetOrSubstrateMeasurementsDialogViewModel;

        private void StopMeasurementsAveragingModal()
        {
            targetOrSubstrateAveragingViewModel?.Reset();
        }

        private MeasurementReceivedHandler TryToAverage(ImprovedObservableCollection<AbstractSample> sampleList, SpectroPipelineSourceEnum spectroPipelineSourceEnum)
        {
            // Read once so the decision to create a new averaging session and the decision to push
            // its dialog use the same value.
            var averageMeasurementModalVisible = AverageMeasurementModalVisible;
            if (!averageMeasurementModalVisible)
            {
                // A new session starts when no averaging dialog is on top; further measurements
                // while the dialog is open are added to the running session.
                CreateAndInitializeTargetOrSubstrateAveragingViewModel();
            }

            var measurementReceivedHandler = targetOrSubstrateAveragingViewModel.MeasurementReceived(sampleList, spectroPipelineSourceEnum);
            if (!averageMeasurementModalVisible)
            {
                PushModalDialog(LiteralsResx.MEASURE,
                    targetOrSubstrateAveragingViewModel, LiteralsResx.OK, LiteralsResx.CANCEL,
                    () =>
                    {
                        // Too few measurements keep the average from being applied: a warning
                        // toast is shown and false is returned.
                        if (!targetOrSubstrateAveragingViewModel.IsAveragedMeasurementValid())
                        {
                            DisplayToastrWarningMessage(LiteralsResx.NotEnoughMeasurements);
                            return false;
                        }

                        SetAveragedMeasurement();
                        // The session is reset after its average has been copied into
                        // MeasuredSpectrum, so the next measurement starts a new session.
                        StopMeasurementsAveragingModal();
                        return true;
                    },
                    () =>
                    {
                        StopMeasurementsAveragingModal();
                        return true;
                    },
                    size: ModalDialogSize.Large);
            }

            return measurementReceivedHandler;
        }

        private void SetAveragedMeasurement()
        {
            // Checked again because the average can be missing even after the dialog validated it;
            // only a present average is applied.
            if (targetOrSubstrateAveragingViewModel.AveragedMeasurement == null)
            {
                DisplayToastrWarningMessage(LiteralsResx.NotEnoughMeasurements);
                return;
            }

            DisplayToastrSuccessMessage(LiteralsResx.AverageMeasurementSuccessfullyAssignedToTarget);
            // The over-white model's default spectrum becomes the measurement; a missing model
            // leaves MeasuredSpectrum null, which makes the recalculation return early.
            var defaultSpectrum = targetOrSubstrateAveragingViewModel.AveragedMeasurement?.OverWhiteModel?.GetDefaultSpectrum();
            MeasuredSpectrum = defaultSpectrum;
            _ = Task.Run(ReCalcAbsorbencyAsync);
        }

        private void CreateAndInitializeTargetOrSubstrateAveragingViewModel()
        {
            // The previous session is disposed before a new one replaces it; the new one uses the
            // same wildcard facts condition and converter as the library import path, plus the
            // default illuminant and observer.
            targetOrSubstrateAveragingViewModel?.Dispose();
            targetOrSubstrateAveragingViewModel = objectFactory.Create<TargetOrSubstrateAveragingViewModel>();
            targetOrSubstrateAveragingViewModel.Initialize(false, true, true, 3, 100, GetStdIlluminantObserver(),
                overWhiteAndBlackModelConverter,
                spectrumConditionFactory.CreateFactsCondition(spectrumConditionFactory.CreateWildcardSpectrumCondition(SpectrumFormat.Wildcard)));
        }

        /// <summary>
        /// Built from the default illuminant and observer in the status object at each call, so a
        /// changed default applies to the next preview or averaging session.
        /// </summary>
        private StdIlluminantObserver GetStdIlluminantObserver() =>
            StdIlluminantObserver.TryFromIllAndObs(colibriStatusPoco.DefaultStdIlluminant, colibriStatusPoco.DefaultStdObserver);

        private void DisplayToastrSuccessMessage(string message)
        {
            DisplayToastrMessage(message, ToastrMessageTypeEnum.ToastSuccess);
        }

        private void DisplayToastrWarningMessage(string message)
        {
            // Warning and error toasts are also logged; success toasts are not.
            logger.Info(message);
            DisplayToastrMessage(message, ToastrMessageTypeEnum.ToastWarning);
        }

        private void DisplayToastrErrorMessage(string message, Exception exception = null)
        {
            logger.Error(message);
            DisplayToastrMessage(message, ToastrMessageTypeEnum.ToastError, exception);
        }

        private void DisplayToastrMessage(string message, ToastrMessageTypeEnum messageType, Exception exception = null)
        {
            CreateToastr(message, LiteralsResx.EditSubstrateAbsorbencyCalibration, ToastrTypeEnum.TOASTR, messageType, exception);
        }

        private void ProgressInfoHandler(ProgressInformation progressInformation)
        {
            // Only warning entries are shown; other progress types are ignored. Warning is also
            // overwritten by CreateSampleFromIngredient, so the last writer wins.
            if (progressInformation.InfoType == ProgressInfoType.Warning)
            {
                Warning = progressInformation.LogEntry;
            }
        }

        private void ShowInfo(string message, string title)
        {
            ShowMessage(message, title, ToastrTypeEnum.TOASTR, ToastrMessageTypeEnum.ToastInfo);
        }

        private void ShowWarning(string message, string title)
        {
            ShowMessage(message, title, ToastrTypeEnum.TOASTR, ToastrMessageTypeEnum.ToastWarning);
        }

        private void ShowError(string message, string title)
        {
            ShowMessage(message, title, ToastrTypeEnum.TOASTR, ToastrMessageTypeEnum.ToastError);
        }

        private Sample CreateSampleFromIngredient()
        {
            // Returns null in three cases: no ingredient chosen, the chosen ingredient is not in
            // the colorant set, or the set has no default binder; the last two also alert the
            // user.
            if (Guid.Empty == SelectedIngredientOid)
            {
                logger.DebugFormat("No Ingredient selected.");
                return null;
            }

            var ingredient = colorantSetWithCalibrationSamples?.ColorantSetIngredient?.FirstOrDefault(i => i.IngredientOid == SelectedIngredientOid)?.Ingredient;
            if (ingredient == null)
            {
                logger.DebugFormat("Could not find ingredient '{0}'!", SelectedIngredientOid);
                CreateToastr(LiteralsResx.INVALID, LiteralsResx.ERROR, ToastrTypeEnum.ALERT, ToastrMessageTypeEnum.ToastError);
                return null;
            }

            var binderIngredient = colorantSetWithCalibrationSamples.DefaultBinder();
            if (binderIngredient == null)
            {
                logger.DebugFormat("Could not find binder!");
                RamphastosMessageBox.Show(LiteralsResx.INVALID, "", MessageBoxButtons.Ok);
                return null;
            }

            var formulationParameters = CreateFormulationParameters();

            // The recipe always sums to 100 in the current amount type: e.g. IngredientAmount 30
            // gives binder 70 and ingredient 30; a null amount gives binder 100 and ingredient 0.
            var amount = IngredientAmount ?? 0d;
            var binderAmount = 100 - amount;
            // The first argument is the row position: binder at 0, selected ingredient at 1.
            var base1 = solidRecipeFactory.Create(0, binderIngredient, formulationParameters, null, null, null, null, null, null);
            var ingredientA = solidRecipeFactory.Create(1, ingredient, formulationParameters, null, null, null, null, null, null);
            var currentAmountType = GetCurrentAmountType();
            base1.SetAmount(binderAmount, currentAmountType.Enum);
            ingredientA.SetAmount(amount, currentAmountType.Enum);

            // The sample is built as a substrate-type solid sample on the loaded substrate, with
            // thickness, topcoat thickness, titer and optical contact taken from the colorant set
            // with calibration samples and viscosity from the current Viscosity value.
            var sample = sampleFactory.Create(
                SAMPLE_TYPE.TweAKSolidSample,
                "",
                ingredient.Name,
                "",
                DateTime.UtcNow,
                DateTime.UtcNow,
                SampleLifeCycleStatus.Undefined,
                Array.Empty<Measurement>(),
                substrate,
                COLORIMETRY_SAMPLE_TYPE.SUBSTRATE,
                [
                    base1,
                    ingredientA
                ],
                null,
                colorantSetWithCalibrationSamples.DefaultThickness,
                Viscosity,
                colorantSetWithCalibrationSamples.TopcoatThickness,
                colorantSetWithCalibrationSamples.DefaultTiter,
                colorantSetWithCalibrationSamples.HasOpticalContact() ? 1 : 0,
                false,
                100d,
                null,
                null,
                null,
                FORMULATION_TYPE.SOLIDS_ONLY,
                null,
                null,
                null,
                null,
                null);

            var partialFormulation = CreatePartialFormulation();

            // Solids are calculated before the batch, since the batch step works on the sample the
            // solids step has filled; both report warnings through progress.
            inkFormulationService.CalculateSolidsForSingleSampleForInks(partialFormulation, sample, formulationParameters, false, progress);
            inkFormulationService.CalculateBatchForSingleSampleForInks(partialFormulation, sample, formulationParameters, false, progress);

            // The sample's serialized warning text is parsed and shown, replacing any previous
            // Warning.
            var seWarning = KeyValuePairs.FromSerialString(sample.SeWarning);
            Warning = seWarning.ToString();

            return sample;
        }

        private IPartialFormulation CreatePartialFormulation()
        {
            // Uses the colorant set without calibration samples and an undefined coating type; a
            // null set is passed on as is.
            return formulationService.CreatePartialFormulation(colorantSetWithoutCalibrationSamples, CoatingTypeEnum.Undefined);
        }

        private FormulationParameters CreateFormulationParameters()
        {
            // Built fresh at every call from the current property values, so viscosity, unit,
            // total amount (100 if unset), display type and weight mode always reflect the latest
            // UI input.
            var formulationParameters = formulationParametersFactory.Create(colorantSetWithCalibrationSamples);
            formulationParameters.Viscosity = Viscosity;
            formulationParameters.ViscosityUnit = ViscosityUnitObject.Unit;
            formulationParameters.SetAllAmounts(TotalAmount ?? 100d);
            formulationParameters.InkDisplayType = InkDisplayType;
            formulationParameters.SetWeightMode(WeightMode.GetFromEnumOrDefault(WeightModeEnum));
            return formulationParameters;
        }
    }
}
