/*
 * Shows the ingredients of the current job recipe in a grid, with amounts rescaled so that they
 * add up to the recipe's formulation amount. Initialize builds and configures the grid, subscribes
 * to the data source's sequence and recipe-prediction events, and fills the grid once. Each of
 * those events then calls UpdateFromDataSource, which replaces the grid's data. Initialize must
 * run before any event reaches the widget, because the refresh dereferences the grid with the
 * null-forgiving operator. Dispose detaches both handlers.
 */
#nullable enable
using System;
using System.Linq;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Factory;
using Selratia.Domain.Interfaces.Factory;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.uiGrid;
using uigrid = Selratia.Ui.Grid.uiGrid;
using Selratia.Produce.Cq.Integration.Mappers;
using Selratia.Ui.Widgets.Common.ViewModels;

namespace Selratia.Ui.Widgets.NextRecipe.ViewModels;

public class NextRecipeViewModel : DataContextWidgetViewModel<Guid, IHasColorimetryData>, INextRecipeWidget
{
    private readonly IColibriLoggerSingleton logger;
    private readonly IJobMeasurementRecipeFactory jobMeasurementRecipeFactory;
    private readonly JobRecipeIngredientUiModelGridOptionsProvider jobRecipeIngredientUiModelGridOptionsProvider;
    /// <summary>
    /// Null until Initialize assigns it; UpdateFromDataSource uses it with ! and relies on that
    /// order.
    /// </summary>
    private GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>? recipeIngredientGridViewModel;

    public NextRecipeViewModel(IJobMeasurementRecipeFactory jobMeasurementRecipeFactory, 
        IColibriLoggerSingleton logger,
        JobRecipeIngredientUiModelGridOptionsProvider jobRecipeIngredientUiModelGridOptionsProvider)
    {
        this.jobMeasurementRecipeFactory = jobMeasurementRecipeFactory;
        this.logger = logger;
        this.jobRecipeIngredientUiModelGridOptionsProvider = jobRecipeIngredientUiModelGridOptionsProvider;
        this.WatchPropertyChanges = false;
    }

    public GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>? RecipeIngredientGridViewModel
    {
        get => this.recipeIngredientGridViewModel; 
        private set => this.SetValue(ref this.recipeIngredientGridViewModel, value);
    }

    public override void Initialize(IWidgetSettingsModel? widgetSettings)
    {
        // The grid options are built with null data, and the rows are supplied later by
        // UpdateFromDataSource.
        this.RecipeIngredientGridViewModel = new GenericGridViewModel<IngredientUiModel<JobRecipeIngredient>>(this.jobRecipeIngredientUiModelGridOptionsProvider.GetGridOptions(null));
        // First throws when no column has the given name, so the options provider must define all
        // three of these columns.
        this.RecipeIngredientGridViewModel.Options.columnDefs.First(i => i.name == "PredictedAmountInUserUnits").visible = false;
        this.RecipeIngredientGridViewModel.Options.columnDefs.First(i => i.name == "AdditionAmountInUserUnits").visible = false;
        this.RecipeIngredientGridViewModel.Options.columnDefs.First(i => i.name == "PhysicalAmountInUserUnits").displayName = LiteralsResx.NextRecipe;

        // The handlers are attached only after the grid exists, because each one rewrites the
        // grid's data.
        this.DataSource.SelectedSequenceChanged += this.DataSourceOnSequenceChanged;
        this.DataSource.RecipePredictionChanged += this.DataSourceOnRecipePredictionChanged;

        // Fills the grid once at start-up instead of waiting for the first event.
        this.UpdateFromDataSource();
    }

    public override void Dispose()
    {
        // With no data source there is nothing to detach; otherwise the data source would keep
        // calling into this disposed widget.
        if (this.DataSource == null)
        {
            return;
        }
        this.DataSource.SelectedSequenceChanged -= this.DataSourceOnSequenceChanged;
        this.DataSource.RecipePredictionChanged -= this.DataSourceOnRecipePredictionChanged;
    }

    /// <summary>
    /// The widget keeps no settings, and Initialize ignores the widgetSettings argument.
    /// </summary>
    public override IWidgetSettingsModel? GetSettings()
    {
        return null;
    }

    public override string Title => LiteralsResx.NextRecipe;

    private void DataSourceOnRecipePredictionChanged(RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
    {
        this.UpdateFromDataSource();
    }

    private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
    {
        this.UpdateFromDataSource();
    }

    /// <summary>
    /// Picks a recipe from the data source, rescales its ingredient amounts, and replaces the
    /// grid's rows with UI models built from them.
    /// </summary>
    private void UpdateFromDataSource()
    {
        // The first non-null recipe wins: the predicted measurement comes first, then the sample,
        // then the target.
        JobMeasurementRecipe? recipe = this.DataSource.PredictedMeasurement?.MeasurementRecipe ??
                                       this.DataSource.SampleMeasurement?.MeasurementRecipe ??
                                       this.DataSource.TargetMeasurement?.MeasurementRecipe;

        if (recipe == null)
        {
            this.logger.Debug("No recipe to be displayed in next recipe widget.");
            // Clears the grid with an empty collection rather than null, so the grid still has a
            // collection to bind to.
            this.RecipeIngredientGridViewModel!.Options.data = new ImprovedObservableCollection<IngredientUiModel<JobRecipeIngredient>>();
            return;
        }

        // When the recipe has no formulation parameters, the total defaults to 100.
        double originalAmount = recipe.FormulationParameters?.GetAmount(100, 0.0000001) ?? 100;
        JobMeasurementRecipe toDisplayRecipe = this.jobMeasurementRecipeFactory.Create(recipe);
        // The contents are normalised to originalAmount. For example, contents 2, 3 and 5 sum to
        // 10, and with originalAmount 100 they become 20, 30 and 50.
        double totalAmount = toDisplayRecipe.Ingredients.Sum(i => i.GravimetricContent);
        foreach (var i in toDisplayRecipe.Ingredients)
        {
            i.GravimetricContent = i.GravimetricContent / totalAmount * originalAmount;
        }

        // Both variables refer to the same rescaled ingredient list, so the original and modified
        // arguments of Create are identical.
        var originalIngredientModels = toDisplayRecipe?.Ingredients ?? new();
        var modifiedIngredientModels = toDisplayRecipe?.Ingredients ?? new();
        // Falls back to Concentration when no colorant set is known, and to 2 formulation digits
        // when none is set.
        var colorantsAmountType = this.DataSource?.ColorantSetForLastMeasurementRecipe?.GetAmountType() ?? AmountType.Concentration;
        int noDigitsFormulation = toDisplayRecipe?.CalculationParameters?.NoDigitsFormulation ?? 2;
        var formulationParameters = toDisplayRecipe?.FormulationParameters?.ToFormulationParameters();
        var batchCorrectionMode = formulationParameters?.GetBatchCorrectionModeOrDefault();
        // A null batch correction mode becomes the enum's default value before FromEnumOrDefault
        // converts it.
        this.RecipeIngredientGridViewModel!.Options.data = new ImprovedObservableCollection<IngredientUiModel<JobRecipeIngredient>>(originalIngredientModels.Create(
                    modifiedIngredientModels,
                    colorantsAmountType,
                    noDigitsFormulation,
                    BatchCorrectionModeTypeSafe.FromEnumOrDefault(batchCorrectionMode.GetValueOrDefault()),
                    null,
                    null));
    }
}
