/*
 * Drives the recipe step of the color-quality wizard: it lists the target's single, multi or
 * spot-color measurements and lets the user pick one. For the picked measurement it loads or
 * replaces a colormatch-template recipe and shows it in the embedded EditRecipeViewModel. Template
 * picks from the library, results loaded by the editor, and target switches all compute a
 * JobMeasurementRecipe, store it on the selected measurement, and then rebuild the editor's
 * ingredients. A one-slot semaphore runs these loads one at a time, and the Loading property
 * reports when a load holds it. OnExitStepAsync waits for a pending load before the wizard moves
 * on, and the editor's manual edits are written back into the selected measurement's recipe.
 */
#nullable enable
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Abstractions.Tracking;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DbEntities.Settings;
using Selratia.Domain.DomainMethods.ColorantSetAggregate;
using Selratia.Domain.DomainMethods.SampleAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Computation;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Persistence.Repositories;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.LibraryPreviewElements;
using Selratia.Domain.RepositoryExtensions;
using Selratia.Framework;
using Selratia.Framework.Architecture;
using Selratia.Framework.Collections;
using Selratia.Framework.Interfaces;
using Selratia.Framework.Time;
using Selratia.Produce.Cq.Entities.Result;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Ui.Interfaces;
using Selratia.Localization.Abstractions;
using FluentValidation.Results;
using Selratia.Domain;
using Selratia.Ui.Widgets.EditRecipe.ViewModels;
using ObriLin.Core.Commands;

namespace Selratia.Ui.ColorQualityEditor.ViewModels.Wizard
{
    public class ColorQualityWizardRecipeViewModel : ColibriViewModel, IColorQualityWizardStep, IDisposable
    {
        /// <summary>
        /// Upper bound for how long OnExitStepAsync waits for a running load to release the
        /// semaphore before it lets the wizard leave anyway.
        /// </summary>
        private static readonly TimeSpan MaxWaitForPendingRecipeLoadOnExit = TimeSpan.FromSeconds(30);

        /// <summary>
        /// What the view binds to for each selectable target in RecipeTargetModels: the measurement
        /// id, its name and its color preview.
        /// </summary>
        public interface IRecipeTargetModel
        {
            public int Id { get; }
            public string DisplayName { get; }
            public string ColorPreview { get; }
        }

        private class RecipeTargetModel : IRecipeTargetModel
        {
            public RecipeTargetModel(int id, string displayName, string colorPreview)
            {
                Id = id;
                DisplayName = displayName;
                ColorPreview = colorPreview;
            }

            public int Id { get; }
            public string DisplayName { get; }
            public string ColorPreview { get; }

            /// <summary>
            /// Gives the id and the color preview separated by a space, e.g. id 7 with preview
            /// "abc" gives "7 abc".
            /// </summary>
            public override string ToString()
            {
                return "" + Id + " " + ColorPreview;
            }

        }

        private readonly IColibriLoggerSingleton logger;
        private readonly IWhiteLabelService whiteLabelService;
        private readonly IJobMeasurementRecipeFactory jobMeasurementRecipeFactory;
        private readonly ILibraryUiService libraryUiService;
        private readonly IFormulationService formulationService;
        private readonly IJobRecipeIngredientFactory jobRecipeIngredientFactory;
        private readonly IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository;
        private readonly IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache;
        private readonly IDataBrowserBizService dataBrowserBizService;
        private readonly IColorQualityUiValidationService colorQualityUiValidationService;
        private readonly IUserState userState;
        private readonly ISumLimitsFactory sumLimitsFactory;
        /// <summary>
        /// Shared by IsValid and OnEnterStepAsync so that validation and the synchronous start of
        /// step entry do not interleave.
        /// </summary>
        private readonly object enterExitValidLocker = new();
        /// <summary>
        /// One slot, so at most one of SelectTargetAsync, OnOpenColormatchTemplateSelectedAsync and
        /// ResultLoadedAsync runs its body at a time; the others wait their turn.
        /// </summary>
        private readonly SemaphoreSlim _semaphoreSlim = new(SemaphoreCount, SemaphoreCount);
        private const int SemaphoreCount = 1;
        /// <summary>
        /// Caches template names by recipe OID. Library picks fill it, and
        /// LoadColormatchTemplateNameAsync reads it so it can skip a data-browser load.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, string> colormatchTemplateNames = new();

        public ColorQualityWizardRecipeViewModel(IColibriLoggerSingleton logger, IWhiteLabelService whiteLabelService, ILibraryUiService libraryUiService, IJobMeasurementRecipeFactory jobMeasurementRecipeFactory, IFormulationService formulationService, EditRecipeViewModel e, IJobRecipeIngredientFactory jobRecipeIngredientFactory, IIngredientUserGroupPriceRepository ingredientUserGroupPriceRepository, IColorantSetWithoutCalibrationSamplesCache colorantSetWithoutCalibrationSamplesCache, IDataBrowserBizService dataBrowserBizService, IColorQualityUiValidationService colorQualityUiValidationService, IUserState userState, ISumLimitsFactory sumLimitsFactory)
        {
            WatchPropertyChanges = false;
            this.sumLimitsFactory = sumLimitsFactory;
            EditTargetRecipeViewModel = e;
            // The editor raises these events; each handler writes into whichever measurement
            // SelectedId points to at that moment.
            EditTargetRecipeViewModel.ManualRecipeEditChanged += ManualRecipeEditChanged;
            EditTargetRecipeViewModel.ResultLoaded += ResultLoadedAsync;

            this.jobRecipeIngredientFactory = jobRecipeIngredientFactory;
            this.ingredientUserGroupPriceRepository = ingredientUserGroupPriceRepository;
            this.colorantSetWithoutCalibrationSamplesCache = colorantSetWithoutCalibrationSamplesCache;
            this.dataBrowserBizService = dataBrowserBizService;
            this.colorQualityUiValidationService = colorQualityUiValidationService;
            this.userState = userState;

            this.logger = logger;
            this.formulationService = formulationService;
            this.whiteLabelService = whiteLabelService;
            this.libraryUiService = libraryUiService;
            this.jobMeasurementRecipeFactory = jobMeasurementRecipeFactory;

            ShowRecipe = false;
            RecipeTargetModels = new ImprovedObservableCollection<IRecipeTargetModel>();
            ColormatchTemplateName = "";
        }

        private EditRecipeViewModel editTargetRecipeViewModel;
        public EditRecipeViewModel EditTargetRecipeViewModel
        {
            get => editTargetRecipeViewModel;
            private set => SetValue(ref editTargetRecipeViewModel, value);
        }

        /// <summary>
        /// True while a load holds the single semaphore slot; the load methods raise the change
        /// themselves when they take and release it.
        /// </summary>
        public bool Loading => _semaphoreSlim.CurrentCount < 1;
        private ColorQuality colorQuality;
        private string colormatchTemplateName;
        private IReadOnlyCollection<JobRecipeIngredient> allIngredients;

        public string ColormatchTemplateName
        {
            get => colormatchTemplateName;
            set => SetValue(ref colormatchTemplateName, value);
        }

        public string ColormatchTemplateLabelName => whiteLabelService.Whiten(LiteralsResx.ColormatchTemplate);
        /// <summary>
        /// True only when a measurement is selected and already carries a recipe.
        /// </summary>
        public bool ColormatchTemplateDefined => GetSelectedJobMeasurement()?.MeasurementRecipe != null;

        private bool showRecipe;
        public bool ShowRecipe
        {
            get => showRecipe;
            private set => SetValue(ref showRecipe, value);
        }

        private bool colormatchTemplateNotValid;
        public bool ColormatchTemplateNotValid
        {
            get => colormatchTemplateNotValid;
            private set => SetValue(ref colormatchTemplateNotValid, value);
        }

        private int selectedId;
        public int SelectedId
        {
            get => selectedId;
            private set => SetValue(ref selectedId, value);
        }

        #region RecipeTargetModels
        
        private ImprovedObservableCollection<IRecipeTargetModel> recipeTargetModels;
        public ImprovedObservableCollection<IRecipeTargetModel> RecipeTargetModels
        {
            get => recipeTargetModels;
            private set => SetValue(ref recipeTargetModels, value);
        }

        #endregion
        /// <summary>
        /// Falls back to 4 digits when no measurement is selected or its recipe has no calculation
        /// parameters.
        /// </summary>
        public int NumDigitsFormulation => GetSelectedJobMeasurement()?.MeasurementRecipe?.CalculationParameters?.NoDigitsFormulation ?? 4;

        private RamphastosParameterCommand<int> selectionCommand;
        /// <summary>
        /// Created on first access; the int parameter is the measurement id that SelectTargetAsync
        /// receives.
        /// </summary>
        public RamphastosParameterCommand<int> SelectTargetCommand => selectionCommand ??= CreateValueCommand(ref selectionCommand, SelectTargetAsync, nameof(SelectTargetCommand));

        private RamphastosVoidCommand loadColormatchTemplateCommand;
        public RamphastosVoidCommand LoadColormatchTemplateCommand => loadColormatchTemplateCommand ??= CreateCommand(ref loadColormatchTemplateCommand, LoadColormatchTemplateAsync, nameof(LoadColormatchTemplateCommand));

        private async Task LoadColormatchTemplateAsync()
        {
            // The library dialog calls OnOpenColormatchTemplateSelectedAsync with the user's pick.
            await libraryUiService.SelectColormatchTemplateAsync(this, OnOpenColormatchTemplateSelectedAsync, null, RamphastosCancellationToken).ConfigureAwait(false);
        }

        public async Task InitializeAsync(ColorQuality newColorQuality)
        {
            Check.ArgumentNullCheck(newColorQuality, nameof(newColorQuality), "InitializeAsync");
            colorQuality = newColorQuality;

            // Started before the selection work, so initialization takes at least one second even
            // when selecting the first target finishes sooner.
            Task delayTask = Task.Delay(TimeSpan.FromSeconds(1));
            RecipeTargetModels.Clear();
            // Only single, multi or spot-color measurements become selectable targets.
            foreach (JobMeasurement measurement in colorQuality.Target.GetSingleMultiOrSpotColorMeasurements())
            {
                recipeTargetModels.Add(new RecipeTargetModel(measurement.Id, measurement.Name, measurement.ColorPreview));
            }

            ColormatchTemplateName = "";
            // Clears any id carried over from a previous ColorQuality. Otherwise SelectTargetAsync
            // would write the editor's ingredients back into a measurement of the new ColorQuality
            // that happens to share that id.
            SelectedId = -1;

            // With no eligible measurements, nothing is selected and ShowRecipe keeps its current
            // value.
            if (RecipeTargetModels.Count > 0)
            {
                await SelectTargetAsync(RecipeTargetModels[0].Id).ConfigureAwait(false);
            }

            await delayTask; 
            OnPropertyChanged(nameof(RecipeTargetModels));
        }

        public bool IsValid(ColorQuality aColorQuality)
        {
            lock (enterExitValidLocker)
            {
                // The service reports a separate recipe-invalid flag, which drives
                // ColormatchTemplateNotValid, and a list of warnings, each shown as its own toast.
                bool valid = colorQualityUiValidationService.IsRecipeStepValid(aColorQuality, out List<ColibriWarning> warnings, out bool recipeNotValid);

                ColormatchTemplateNotValid = recipeNotValid;
                foreach (ColibriWarning warning in warnings)
                {
                    ShowWarning(warning.Description);
                }

                return valid;
            }
        }

        /// <summary>
        /// Builds the editor's ingredient list for a recipe: a null recipe resets the editor.
        /// Otherwise the cost and tint-strength price lists of the user's groups are combined with
        /// the recipe's formulation parameters and colorant set.
        /// </summary>
        private async Task SetJobMeasurementRecipeAsync(JobMeasurementRecipe jobMeasurementRecipe)
        {
            // Raised first so the view updates the defined flag before the slower loads below.
            OnPropertyChanged(nameof(ColormatchTemplateDefined));

            ColorantSet colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(jobMeasurementRecipe?.ColorantSetOid ?? Guid.Empty, RamphastosCancellationToken).ConfigureAwait(false);
            if (jobMeasurementRecipe == null)
            {
                logger.Debug("No recipe selected.");
                EditTargetRecipeViewModel.ResetRecipe();
                return;
            }

            // Without group settings, a default GroupSettings supplies the two group OIDs.
            GroupSettings groupSettings = userState.GroupSettings ?? new GroupSettings();
            Guid costGroup = groupSettings.CostGroupOid;
            Guid strengthUserGroup = groupSettings.TintStrengthGroupOid;
            IList<Ingredient_UserGroup_Price> costs = await ingredientUserGroupPriceRepository.LoadByUserGroupForNavigationAsync(costGroup, RamphastosCancellationToken).ConfigureAwait(false);
            IList<Ingredient_UserGroup_Price> strengths = await ingredientUserGroupPriceRepository.LoadByUserGroupForNavigationAsync(strengthUserGroup, RamphastosCancellationToken).ConfigureAwait(false);
            allIngredients = new ImprovedObservableCollection<JobRecipeIngredient>(jobRecipeIngredientFactory.Create(jobMeasurementRecipe.FormulationParameters, colorantSet, costs, strengths));
            // Must be set before InitializeEditTargetAsync so the editor builds its buttons with
            // the current disabled state.
            EditTargetRecipeViewModel.SetAdditionalIngredientButtons(EditColormatchTemplateButtonsDisabled);
            await EditTargetRecipeViewModel.InitializeEditTargetAsync(allIngredients, jobMeasurementRecipe, colorantSet, colorQuality.Settings.TemplateData.ColorQualityWizardRecipeSettings).ConfigureAwait(false);
        }

        /// <summary>
        /// Null-lifted comparison: with no ColorQuality or no JobSequences this is false, so the
        /// buttons stay enabled.
        /// </summary>
        public bool EditColormatchTemplateButtonsDisabled => colorQuality?.JobSequences?.Count > 0;

        protected virtual async Task OnOpenColormatchTemplateSelectedAsync(object sender, ElementSelectedEventArgsGeneric<IPreviewElement> elementSelectedEventArgsGeneric)
        {
            // Stays false if the wait is cancelled, so the finally block never releases a slot
            // this call did not take.
            bool waitSuccess = false;
            try
            {
                waitSuccess = await _semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);

                OnPropertyChanged(nameof(Loading));
                // Only the first selected library element is used.
                ModelBase b = await dataBrowserBizService.LoadElementAsync(elementSelectedEventArgsGeneric.Elements.FirstOrDefault(), RamphastosCancellationToken);
                Recipe recipe = b as Recipe;
                if (recipe != null)
                {
                    // The name is cached as soon as the element is a Recipe, even if a later check
                    // below stops the load.
                    colormatchTemplateNames.AddOrUpdate(recipe.RecipeOid, recipe.Name, (_, _) => recipe.Name);
                }

                // Cleared before the checks so that a failed load leaves no stale template name on
                // screen.
                ColormatchTemplateName = "";
                JobMeasurement selectedJobMeasurement = GetSelectedJobMeasurement();

                if (selectedJobMeasurement == null)
                {
                    logger.Warn("No measurement selected.");
                    ShowWarning(LiteralsResx.EMPTY);
                    return;
                }

                if (recipe?.LastSequenceResult == null)
                {
                    logger.Warn("No result loaded!");
                    ShowWarning(LiteralsResx.EMPTY);
                    return;
                }

                Result result = recipe.LastSequenceResult;
                Guid colorantSetOid = result.ColorantSetOid ?? Guid.Empty;
                ColorantSet colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(colorantSetOid, RamphastosCancellationToken).ConfigureAwait(false);

                if (colorantSet == null)
                {
                    logger.WarnFormat("No ColorantSet available for '{0}' ({1}). ColorantSet OID = ({2}).", result.Name, result.Oid, colorantSetOid);
                    ShowError(LiteralsResx.MissingColorantSet);
                    return;
                }

                // Keeps the colorant set's spectrum conditions that fit the job's default
                // condition; if none fit, the template cannot be used for this job.
                IList<SpectrumCondition> colorantSetSpectrumConditions = colorantSet.CollectDistinctSpectrumConditions();
                List<SpectrumCondition> filteredConditions = new List<SpectrumCondition>();
                foreach (SpectrumCondition condition in colorantSetSpectrumConditions)
                {
                    if (condition.FitsFilter(colorQuality.DefaultCondition))
                    {
                        filteredConditions.Add(condition);
                    }
                }

                if (filteredConditions.Count == 0)
                {
                    logger.InfoFormat("The spectrum conditions of the colorant set do not match the filter conditions of the job: {0}", colorQuality.DefaultCondition.FactsDisplayString());
                    ShowError(string.Format(LiteralsResx.NoColorantSetSpectrumConditionsForFilter0, colorQuality.DefaultCondition.FactsDisplayString()));
                    return;
                }

                // The batch is recalculated on the result before it is turned into a CQResult, so
                // the recipe is built from the freshly computed values.
                IPartialFormulation partialFormulation = formulationService.CreatePartialFormulation(colorantSet, result.CalculationParameters.CoatingTypeEnum);
                formulationService.CalculateBatch(partialFormulation, result);
                CQResult cqResult = result.ToCQResult(sumLimitsFactory);
                // Colormatch-template results and physical or predicted results go through
                // different factory methods.
                JobMeasurementRecipe jobMeasurementRecipe = result.GetResultType() == RESULT_TYPE.COLORMATCH_TEMPLATE ? jobMeasurementRecipeFactory.CreateFromColormatchTemplate(cqResult) : jobMeasurementRecipeFactory.CreateFromPhysicalOrPredicted(cqResult);
                // The measurement takes its thickness from the result's target sample before the
                // recipe is attached.
                selectedJobMeasurement.Thickness = result.TargetSample.Thickness;
                selectedJobMeasurement.SetJobMeasurementRecipe(jobMeasurementRecipe);
                // Set only after the recipe has been assigned, so the name appears only for a
                // template that was actually applied.
                ColormatchTemplateName = recipe.Name;
                await SetJobMeasurementRecipeAsync(jobMeasurementRecipe).ConfigureAwait(false);
            }
            finally
            {
                if (waitSuccess)
                {
                    _semaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
            }
        }

        private async Task SelectTargetAsync(int id)
        {
            bool waitSuccess = false;
            try
            {
                waitSuccess = await _semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);

                OnPropertyChanged(nameof(Loading));
                // Waits for the loading animation before the actual switch.
                await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);
                ColormatchTemplateName = "";

                JobMeasurement jobMeasurementToSet = GetSelectedJobMeasurement();
                // Before switching, the editor's current ingredients are saved into the recipe of
                // the measurement that is still selected, replacing its old list, but only while
                // the editor grid is shown.
                if (jobMeasurementToSet != null && jobMeasurementToSet.MeasurementRecipe != null && EditTargetRecipeViewModel.ShowRecipeIngredientTargetGridViewModel)
                {
                    List<JobRecipeIngredient> previousIngredients = EditTargetRecipeViewModel.GetEdited();
                    jobMeasurementToSet.MeasurementRecipe.Ingredients.DeleteAllItems();
                    jobMeasurementToSet.MeasurementRecipe.AddIngredients(previousIngredients);
                }

                // Looked up among all target measurements, not only the ones listed in
                // RecipeTargetModels.
                JobMeasurement selectedJobMeasurement = colorQuality.Target.Measurements.FirstOrDefault(i => i.Id == id);
                if (selectedJobMeasurement == null)
                {
                    // An unknown id leaves SelectedId and ShowRecipe as they were.
                    logger.DebugFormat("Could not find a measurement with ID '{0}'.", id);
                    return;
                }
                
                SelectedId = id;
                string colormatchTemplateName = await LoadColormatchTemplateNameAsync(id).ConfigureAwait(false);
                ColormatchTemplateName = colormatchTemplateName;
                OnPropertyChanged(nameof(ColormatchTemplateDefined));

                await SetJobMeasurementRecipeAsync(selectedJobMeasurement.MeasurementRecipe).ConfigureAwait(false);
                // The recipe is shown only after the editor has been fully initialized for the new
                // target.
                ShowRecipe = true;
            }
            catch (Exception m)
            {
                // Any failure, including a cancelled semaphore wait, hides the recipe and shows a
                // logged error instead of rethrowing.
                ShowRecipe = false;
                ShowErrorAndLogDetails(logger, m, ColibriModule.ColibriModuleEnum.ColorQuality);
            }
            finally
            {
                if (waitSuccess)
                {
                    _semaphoreSlim.Release();
                }

                OnPropertyChanged(nameof(Loading));
            }
        }

        /// <summary>
        /// Resolves the display name of the template behind a measurement's recipe. It returns ""
        /// when there is no template OID, serves the name from the cache when one is stored, and
        /// otherwise loads the element.
        /// </summary>
        private async Task<string> LoadColormatchTemplateNameAsync(int selectedTargetId)
        {
            Guid colormatchTemplateOid = colorQuality?.Target?.GetById(selectedTargetId)?.MeasurementRecipe?.ColormatchTemplateOid ?? Guid.Empty;
            if (colormatchTemplateOid == Guid.Empty)
            {
                return "";
            }

            colormatchTemplateNames.TryGetValue(colormatchTemplateOid, out string? cachedColormatchTemplateName);
            // A blank cached name counts as a miss, so a template whose load yielded "" is looked
            // up again next time.
            if (!string.IsNullOrWhiteSpace(cachedColormatchTemplateName))
            {
                return cachedColormatchTemplateName!;
            }

            ModelBase templateElement = await dataBrowserBizService.LoadElementForNavigationAsync(typeof(Result), colormatchTemplateOid, RamphastosCancellationToken);
            // Anything that does not load as a Recipe gives an empty name, which is cached as
            // well.
            string loadedColormatchTemplateName = (templateElement as Recipe)?.Name ?? "";
            colormatchTemplateNames.AddOrUpdate(colormatchTemplateOid, loadedColormatchTemplateName, (_, _) => loadedColormatchTemplateName);

            return loadedColormatchTemplateName;
        }

        private JobMeasurement GetSelectedJobMeasurement()
        {
            // Reads through SelectedId, so every handler acts on the measurement that is selected
            // when it runs, not when it was triggered.
            return colorQuality?.Target?.GetById(SelectedId);
        }

        /// <summary>
        /// Handles results the editor loads itself. It follows the same path as a template pick but
        /// does not filter spectrum conditions and does not change ColormatchTemplateName.
        /// </summary>
        protected virtual async Task ResultLoadedAsync(ResultLoadedEventArgs resultLoadedEventArgs)
        {
            bool waitSuccess = false;
            try
            {
                waitSuccess = await _semaphoreSlim.WaitAsync(-1, RamphastosCancellationToken).ConfigureAwait(false);
                OnPropertyChanged(nameof(Loading));
                Result result = resultLoadedEventArgs.Result;
                JobMeasurement selectedJobMeasurement = GetSelectedJobMeasurement();

                if (selectedJobMeasurement == null)
                {
                    logger.Warn("No measurement selected.");
                    ShowWarning(LiteralsResx.EMPTY);
                    return;
                }

                if (result == null)
                {
                    logger.Warn("No result loaded!");
                    ShowWarning(LiteralsResx.EMPTY);
                    return;
                }

                Guid colorantSetOid = result.ColorantSetOid ?? Guid.Empty;
                // As in the template path, a missing colorant set shows an error and stops here.
                ColorantSet colorantSet = await colorantSetWithoutCalibrationSamplesCache.GetColorantSetByOidAsync(colorantSetOid, RamphastosCancellationToken).ConfigureAwait(false);

                if (colorantSet == null)
                {
                    logger.WarnFormat("No ColorantSet available for '{0}' ({1}). ColorantSet OID = ({2}).", result.Name, result.Oid, colorantSetOid);
                    ShowError(LiteralsResx.MissingColorantSet);
                    return;
                }

                IPartialFormulation partialFormulation = formulationService.CreatePartialFormulation(colorantSet, result.CalculationParameters.CoatingTypeEnum);
                formulationService.CalculateBatch(partialFormulation, result);
                CQResult cqResult = result.ToCQResult(sumLimitsFactory);
                JobMeasurementRecipe jobMeasurementRecipe = result.GetResultType() == RESULT_TYPE.COLORMATCH_TEMPLATE ? jobMeasurementRecipeFactory.CreateFromColormatchTemplate(cqResult) : jobMeasurementRecipeFactory.CreateFromPhysicalOrPredicted(cqResult);
                selectedJobMeasurement.Thickness = result.TargetSample.Thickness;
                selectedJobMeasurement.SetJobMeasurementRecipe(jobMeasurementRecipe);
                await SetJobMeasurementRecipeAsync(jobMeasurementRecipe).ConfigureAwait(false);
            }
            finally
            {
                if (waitSuccess)
                {
                    _semaphoreSlim.Release();
                }
                OnPropertyChanged(nameof(Loading));
            }
        }

        /// <summary>
        /// Replaces the selected measurement's ingredients with factory-made copies of the editor's
        /// edited list. Without a selected measurement that has a recipe there is nothing to
        /// update.
        /// </summary>
        private void ManualRecipeEditChanged(ManualRecipeEditChangedEventArgs manualRecipeEditChangedEventArgs)
        {
            JobMeasurement jobMeasurementToManuallyEdit = GetSelectedJobMeasurement();
            if (jobMeasurementToManuallyEdit?.MeasurementRecipe == null)
            {
                logger.Debug("Manual recipe changed but no measurement is selected, so no action.");
                return;
            }
            jobMeasurementToManuallyEdit.MeasurementRecipe.Ingredients.DeleteAllItems();
            jobMeasurementToManuallyEdit.MeasurementRecipe.AddIngredients(jobRecipeIngredientFactory.Create(EditTargetRecipeViewModel.GetEdited()));
        }

        /// <summary>
        /// Only the synchronous part of InitializeAsync, up to its first await, runs under the
        /// lock; the returned task finishes outside it.
        /// </summary>
        public Task OnEnterStepAsync(ColorQuality aColorQuality)
        {
            lock (enterExitValidLocker)
            {
                return InitializeAsync(aColorQuality);
            }
        }

        /// <summary>
        /// Does no work of its own: it takes the semaphore only to wait until any running load has
        /// finished, then hands it straight back.
        /// </summary>
        public async Task OnExitStepAsync()
        {
            bool waitSuccess = false;
            try
            {
                // Uses CancellationToken.None so cancelling the view model's token cannot cut this
                // wait short; a timeout returns false and the step is left anyway.
                waitSuccess = await _semaphoreSlim.WaitAsync(MaxWaitForPendingRecipeLoadOnExit, CancellationToken.None).ConfigureAwait(false);
                if (!waitSuccess)
                {
                    logger.Warn("Timed out waiting for a pending colormatch-template/recipe load to finish before leaving the Recipe step.");
                }
            }
            finally
            {
                if (waitSuccess)
                {
                    _semaphoreSlim.Release();
                }
            }
        }

        private void ShowError(string msg)
        {
            Show(msg, ToastrMessageTypeEnum.ToastError);
        }

        private void ShowWarning(string msg)
        {
            Show(msg, ToastrMessageTypeEnum.ToastWarning);
        }
        private void Show(string msg, ToastrMessageTypeEnum messageTypeEnum)
        {
            // Every toast gets the white-labelled ColorQuality module name as its title.
            CreateToastr(msg, whiteLabelService.ModuleName(ColibriModule.ColorQuality), ToastrTypeEnum.Titled, messageTypeEnum, null);
        }

        /// <summary>
        /// Unsubscribes from both editor events, so the editor, which may outlive this step, no
        /// longer holds a reference to it or calls back into it.
        /// </summary>
        public void Dispose()
        {
            if (EditTargetRecipeViewModel != null)
            {
                EditTargetRecipeViewModel.ManualRecipeEditChanged -= ManualRecipeEditChanged;
            }
            if (EditTargetRecipeViewModel != null)
            {
                EditTargetRecipeViewModel.ResultLoaded -= ResultLoadedAsync;
            }
        }
    }
}
