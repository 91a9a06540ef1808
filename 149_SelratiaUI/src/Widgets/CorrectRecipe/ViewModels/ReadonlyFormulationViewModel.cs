/*
 * Shows a recipe's ingredients in one of three read-only grids: physical amounts only, predicted
 * amounts without batch correction, or amounts with batch correction. The constructor builds the
 * three grid view models from one options provider and sets which amount columns each grid shows.
 * InitializeAsync runs under a semaphore. It turns the physical and predicted recipes into one
 * ingredient collection, applies the user's column visibility to all three grids and gives each
 * grid that collection. It then sets at most one Show flag, based on which recipes exist and on
 * the predicted batch calculation mode, and refreshes that grid once more.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Framework.Synchronization;
using Selratia.Framework.Time;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Widgets;
namespace Selratia.Ui.Widgets.CorrectRecipe.ViewModels
{
    /// <summary>
    /// Each InitializeAsync call first resets all three Show flags to false and then sets at most
    /// one of them to true, so no two grids are ever flagged visible together.
    /// </summary>
    public class ReadonlyFormulationViewModel : ColibriViewModel
    {
        private readonly IColibriLoggerSingleton logger;

        private GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> recipeIngredientOnlyPhysicalGridViewModel;
        private GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> recipeIngredientNoBatchCorrectionGridViewModel;
        private GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> recipeIngredientWithBatchCorrectionGridViewModel;

        private bool showOnlyPhysical;
        private bool showNoBatchCorrection;
        private bool showWithBatchCorrection;

        /// <summary>
        /// Acquired at the start of InitializeAsync and released in its finally block, but only if
        /// the acquisition succeeded.
        /// </summary>
        readonly SemaphoreSlimExtended semaphoreSlim = new SemaphoreSlimExtended();

        public ReadonlyFormulationViewModel(IColibriLoggerSingleton logger, JobRecipeIngredientUiModelGridOptionsProvider recipeIngredientUiModelGridOptionsProvider)
        {
            this.logger = logger;
            WatchPropertyChanges = false;

            // Each grid is configured from its own GetGridOptions call. First throws
            // InvalidOperationException if the options lack a column named
            // PredictedAmountInUserUnits, AdditionAmountInUserUnits or Fix.
            RecipeIngredientOnlyPhysicalGridViewModel = new GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>(recipeIngredientUiModelGridOptionsProvider.GetGridOptions(null)); ;
            // The physical-only grid hides both the predicted amount and the addition amount
            // columns.
            RecipeIngredientOnlyPhysicalGridViewModel.Options.columnDefs.First(i => i.name == "PredictedAmountInUserUnits").visible = false;
            RecipeIngredientOnlyPhysicalGridViewModel.Options.columnDefs.First(i => i.name == "AdditionAmountInUserUnits").visible = false;
            // All three grids show the Fix column and render it with the same checkbox cell
            // template.
            var fixColumn = RecipeIngredientOnlyPhysicalGridViewModel.Options.columnDefs.First(i => i.name == "Fix");
            fixColumn.visible = true;
            fixColumn.cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/checkboxCell.html";

            RecipeIngredientNoBatchCorrectionGridViewModel = new GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>(recipeIngredientUiModelGridOptionsProvider.GetGridOptions(null)); ;
            // The grid without batch correction shows predicted amounts and hides addition
            // amounts.
            RecipeIngredientNoBatchCorrectionGridViewModel.Options.columnDefs.First(i => i.name == "PredictedAmountInUserUnits").visible = true;
            RecipeIngredientNoBatchCorrectionGridViewModel.Options.columnDefs.First(i => i.name == "AdditionAmountInUserUnits").visible = false;
            var fixColumnNoBatchCorrection = RecipeIngredientNoBatchCorrectionGridViewModel.Options.columnDefs.First(i => i.name == "Fix");
            fixColumnNoBatchCorrection.visible = true;
            fixColumnNoBatchCorrection.cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/checkboxCell.html";

            RecipeIngredientWithBatchCorrectionGridViewModel = new GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>(recipeIngredientUiModelGridOptionsProvider.GetGridOptions(null)); ;
            // The grid with batch correction does the reverse: it hides predicted amounts and
            // shows addition amounts.
            RecipeIngredientWithBatchCorrectionGridViewModel.Options.columnDefs.First(i => i.name == "PredictedAmountInUserUnits").visible = false;
            RecipeIngredientWithBatchCorrectionGridViewModel.Options.columnDefs.First(i => i.name == "AdditionAmountInUserUnits").visible = true;
            var fixColumnWithBatchCorrection = RecipeIngredientWithBatchCorrectionGridViewModel.Options.columnDefs.First(i => i.name == "Fix");
            fixColumnWithBatchCorrection.visible = true;
            fixColumnWithBatchCorrection.cellTemplate = "ramphastos/File/Selratia.Ui/Selratia.Ui/Grid/template/checkboxCell.html";
        }

        public GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> RecipeIngredientOnlyPhysicalGridViewModel
        {
            get => recipeIngredientOnlyPhysicalGridViewModel;
            private set => SetValue(ref recipeIngredientOnlyPhysicalGridViewModel, value);
        }
        public GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> RecipeIngredientNoBatchCorrectionGridViewModel
        {
            get => recipeIngredientNoBatchCorrectionGridViewModel;
            private set => SetValue(ref recipeIngredientNoBatchCorrectionGridViewModel, value);
        }

        public GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> RecipeIngredientWithBatchCorrectionGridViewModel
        {
            get => recipeIngredientWithBatchCorrectionGridViewModel;
            private set => SetValue(ref recipeIngredientWithBatchCorrectionGridViewModel, value);
        }

        public bool ShowOnlyPhysical
        {
            get => showOnlyPhysical;
            private set => SetValue(ref showOnlyPhysical, value);
        }

        public bool ShowNoBatchCorrection
        {
            get => showNoBatchCorrection;
            private set => SetValue(ref showNoBatchCorrection, value);
        }

        public bool ShowWithBatchCorrection
        {
            get => showWithBatchCorrection;
            private set => SetValue(ref showWithBatchCorrection, value);
        }

        /// <summary>
        /// Either recipe may be null. A null physical recipe shows nothing. A null predicted recipe
        /// shows the physical-only grid when the physical recipe has ingredients.
        /// </summary>
        public async Task InitializeAsync(AmountType amountType, JobMeasurementRecipe newJobMeasurementRecipePhysical, ColorQualityWizardRecipeSettings colorQualityWizardRecipeSettings, JobMeasurementRecipe? newJobMeasurementRecipePredicted)
        {
            bool semaphoreEntered = default;
            try
            {
                // With Timeout.Infinite the wait ends only when the semaphore is acquired or the
                // token is cancelled. On cancellation an OperationCanceledException reaches the
                // catch below, semaphoreEntered stays false, and no release happens.
                semaphoreEntered = await semaphoreSlim.WaitAsync(Timeout.Infinite, RamphastosCancellationToken).ConfigureAwait(false);

                await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken).ConfigureAwait(false);

                logger.Debug($"Init {nameof(ReadonlyFormulationViewModel)}.");

                // Resetting the flags first hides any grid that an earlier call made visible,
                // before the grid data is replaced.
                ShowOnlyPhysical = false;
                ShowNoBatchCorrection = false;
                ShowWithBatchCorrection = false;

                // Missing recipes or ingredient lists become empty lists, so Create always gets
                // two lists.
                var physicalIngredients = newJobMeasurementRecipePhysical?.Ingredients ?? new ();
                var predictedIngredients = newJobMeasurementRecipePredicted?.Ingredients ?? new();
                var amountType1 = amountType;
                // Falls back to 2 digits when the physical recipe or its calculation parameters
                // are missing.
                var noDigits = newJobMeasurementRecipePhysical?.CalculationParameters?.NoDigitsFormulation ?? 2;
                // Null when the predicted recipe or its formulation parameters are missing.
                // GetValueOrDefault then turns it into the enum's default value, which
                // FromEnumOrDefault converts.
                var batchCorrectionMode = newJobMeasurementRecipePredicted?.FormulationParameters?.ToFormulationParameters().GetBatchCorrectionModeOrDefault();
                
                // This single collection becomes the data of all three grids.
                var recipeIngredientUiModes = new ImprovedObservableCollection<IngredientUiModel<JobRecipeIngredient>>(physicalIngredients
                    .Create(predictedIngredients, amountType1, noDigits, BatchCorrectionModeTypeSafe.FromEnumOrDefault(batchCorrectionMode.GetValueOrDefault()), null, newJobMeasurementRecipePredicted));
                
                // A user setting replaces the constructor's visibility for any column it names,
                // including the amount and Fix columns. A key with no matching column makes First
                // throw. The general catch then logs the error, all Show flags stay false, and the
                // semaphore is still released.
                foreach (var visibilitySetting in colorQualityWizardRecipeSettings.EditRecipeSettingsModel.RecipeIngredientTargetColumnVisibility)
                {
                    RecipeIngredientNoBatchCorrectionGridViewModel.Options.columnDefs.First(i => i.name == visibilitySetting.Key).visible = visibilitySetting.Value;
                    RecipeIngredientOnlyPhysicalGridViewModel.Options.columnDefs.First(i => i.name == visibilitySetting.Key).visible = visibilitySetting.Value;
                    RecipeIngredientWithBatchCorrectionGridViewModel.Options.columnDefs.First(i => i.name == visibilitySetting.Key).visible = visibilitySetting.Value;
                }

                // Each grid gets the same three steps: assign the data, raise the property change,
                // trigger an options change. A loading-animation wait separates one grid from the
                // next.
                RecipeIngredientOnlyPhysicalGridViewModel.Options.data = recipeIngredientUiModes;
                OnPropertyChanged(nameof(RecipeIngredientOnlyPhysicalGridViewModel));
                RecipeIngredientOnlyPhysicalGridViewModel.TriggerOptionsChanged();

                await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken);

                RecipeIngredientNoBatchCorrectionGridViewModel.Options.data = recipeIngredientUiModes;
                OnPropertyChanged(nameof(RecipeIngredientNoBatchCorrectionGridViewModel));
                RecipeIngredientNoBatchCorrectionGridViewModel.TriggerOptionsChanged();

                await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken);

                RecipeIngredientWithBatchCorrectionGridViewModel.Options.data = recipeIngredientUiModes;
                OnPropertyChanged(nameof(RecipeIngredientWithBatchCorrectionGridViewModel));
                RecipeIngredientWithBatchCorrectionGridViewModel.TriggerOptionsChanged();

                await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken);

                // Example traces: a physical recipe with 3 ingredients and no predicted recipe
                // shows the physical-only grid. A predicted recipe with 0 ingredients returns with
                // nothing shown. Predicted mode NoBatchCorrection shows the grid without batch
                // correction. Any other mode shows the grid with batch correction.
                if (newJobMeasurementRecipePhysical == null)
                {
                    logger.Debug("No new physical JobMeasurement - cannot show data.");
                }
                else if (newJobMeasurementRecipePredicted == null)
                {
                    // If the physical recipe has no ingredients, this stays false and no grid is
                    // shown.
                    ShowOnlyPhysical = newJobMeasurementRecipePhysical.Ingredients.Count > 0;

                    if (ShowOnlyPhysical)
                    {
                        await RefreshGridAfterVisibleAsync(RecipeIngredientOnlyPhysicalGridViewModel);
                    }
                }
                else if (newJobMeasurementRecipePhysical.Ingredients.Count == 0 ||
                         newJobMeasurementRecipePredicted.Ingredients.Count == 0)
                {
                    // Returning here still runs the finally block, so the semaphore is released
                    // while all flags stay false.
                    return;
                }
                else if (newJobMeasurementRecipePredicted.FormulationParameters?.BatchCalculationMode == Produce.Cq.Entities.Common.Enums.CQBatchCorrectionModeEnum.NoBatchCorrection)
                {
                    // Chosen only when the predicted formulation parameters exist and their mode
                    // equals NoBatchCorrection.
                    ShowNoBatchCorrection = true;
                    await RefreshGridAfterVisibleAsync(RecipeIngredientNoBatchCorrectionGridViewModel);
                }
                else
                {
                    // Also reached when FormulationParameters is null, because the
                    // null-conditional comparison with NoBatchCorrection is then false.
                    ShowWithBatchCorrection = true;
                    await RefreshGridAfterVisibleAsync(RecipeIngredientWithBatchCorrectionGridViewModel);
                }
            }
            catch (OperationCanceledException e)
            {
                // Cancellation is logged at debug level, while every other failure is logged as an
                // error.
                logger.Debug(e);
            }
            catch (Exception e)
            {
                logger.Error(e);
            }
            finally
            {
                // Releasing only when the wait succeeded keeps the release count matched to
                // acquisitions, even when cancellation interrupted the wait itself.
                if (semaphoreEntered)
                {
                    semaphoreSlim.Release();
                    await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken);
                }
            }
        }

        /// <summary>
        /// Called right after a Show flag becomes true. It waits for the loading animation and then
        /// raises the grid's options change again, after the visibility change has had that wait to
        /// take effect.
        /// </summary>
        private async Task RefreshGridAfterVisibleAsync(GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>> gridViewModel)
        {
            await SleepService.WaitForLoadingAnimationAsync(RamphastosCancellationToken);
            gridViewModel.TriggerOptionsChanged();
        }
    }
}
