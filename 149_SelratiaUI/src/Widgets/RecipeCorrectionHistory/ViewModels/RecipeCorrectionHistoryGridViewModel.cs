/*
 * Shows the data source's recipe-correction history in a grid and keeps the grid's row selection
 * in step with the shared context selection. UpdateFromDataSource rebuilds the rows on start-up
 * and on each sequence or recipe-prediction event. It also applies the saved per-column visibility
 * and widths from a RecipeCorrectionHistorySettingsModel. Grid column events write back into that
 * same settings object, and GetSettings returns it for persistence. Selecting a grid row pushes
 * its Oid into the context, and a context selection change reselects the matching rows in the
 * grid.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Domain.Tuples;
using Selratia.Framework.Collections;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Grid;
using Selratia.Ui.Grid.GridOptionsProviders;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Grid.uiGrid;
using uigrid = Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Widgets.Common.ViewModels;

namespace Selratia.Ui.Widgets.RecipeCorrectionHistory.ViewModels;

public class RecipeCorrectionHistoryGridViewModel : DataContextWidgetViewModel<Guid, IHasRecipeCorrectionHistory>, IRecipeCorrectionHistoryGrid
{
    private readonly IColibriLoggerSingleton logger;
    private readonly RecipeCorrectionHistoryGridOptionsProvider recipeCorrectionHistoryGridOptionsProvider;
    private GenericGridViewModel<RecipeCorrectionHistoryTuple>? gridViewModel;
    /// <summary>
    /// Starts as an empty model and is replaced in Initialize when saved settings of this type are
    /// passed in. Column events mutate it in place.
    /// </summary>
    private RecipeCorrectionHistorySettingsModel settings;

    public RecipeCorrectionHistoryGridViewModel(
        IColibriLoggerSingleton logger,
        RecipeCorrectionHistoryGridOptionsProvider recipeCorrectionHistoryGridOptionsProvider)
    {
        this.logger = logger;
        this.recipeCorrectionHistoryGridOptionsProvider = recipeCorrectionHistoryGridOptionsProvider;
        this.settings = new RecipeCorrectionHistorySettingsModel();
    }

    public GenericGridViewModel<RecipeCorrectionHistoryTuple>? GridViewModel
    {
        get => this.gridViewModel;
        private set => this.SetValue(ref this.gridViewModel, value);
    }

    public override void Initialize(IWidgetSettingsModel? widgetSettings)
    {
        this.DataSource.SelectedSequenceChanged += this.DataSourceOnSequenceChanged;
        this.DataSource.RecipePredictionChanged += this.DataSourceOnRecipePredictionChanged;
        this.Context.SelectionChanged += this.SelectionChanged;

        // Settings of any other type, or null, leave the defaults in place.
        if (widgetSettings is RecipeCorrectionHistorySettingsModel recipeCorrectionHistorySettingsModel)
        {
            this.settings = recipeCorrectionHistorySettingsModel;
        }

        // The grid does not exist until this call; SelectionChanged dereferences it with !, so a
        // context selection change before Initialize would fail.
        this.UpdateFromDataSource();
    }

    public override IWidgetSettingsModel? GetSettings()
    {
        return this.settings;
    }

    public override string Title => LiteralsResx.CORRECTION_HISTORY;

    private void SelectionChanged(Domain.DataContext.DataContextSelectionChangedEventArgs<Guid> args)
    {
        // Clears the old selection first, so only rows whose Oid equals the newly selected element
        // stay selected.
        this.GridViewModel!.AllSelectedElementOids.Clear();
        this.GridViewModel.UpdateViewWithSelections(args.Sender, this.GridViewModel.Options.data.Where(elem => elem.Oid == args.SelectedElement).ToList());
    }

    private void GridViewModelOnEntitiesSelectionUpdateEvent(object? sender, IList<RecipeCorrectionHistoryTuple>? newlySelected, bool removeOldSelection)
    {
        // Only the first newly selected row matters, and its Oid becomes the context's selected
        // item.
        Guid? selectedOid = newlySelected?.FirstOrDefault()?.Oid;
        if (selectedOid == null)
        {
            this.logger.Debug("No item selected, even though we are in the selection update...");
            return;
        }

        this.Context.SelectedItem = selectedOid.Value;
    }

    private void UpdateFromDataSource()
    {
        // A fresh collection is built on each refresh; a null history yields an empty grid.
        ImprovedObservableCollection<RecipeCorrectionHistoryTuple> recipeCorrectionHistoryTuples = new ImprovedObservableCollection<RecipeCorrectionHistoryTuple>();
        if (this.DataSource.RecipeCorrectionHistory != null)
        {
            foreach (var recipeCorrectionHistoryTuple in this.DataSource.RecipeCorrectionHistory)
            {
                recipeCorrectionHistoryTuples.Add(recipeCorrectionHistoryTuple);
            }
        }

        // On later refreshes the selection and column-width handlers are removed before they are
        // added again below, so each is attached once. On the first call the grid is created with
        // the tuples.
        if (this.GridViewModel != null)
        {
            this.GridViewModel.EntitiesSelectionUpdateEvent -= this.GridViewModelOnEntitiesSelectionUpdateEvent;
            this.GridViewModel.ColumnWidthChanged -= this.OnColumnWidthChangedEvent;
        }
        else
        {
            this.GridViewModel = new GenericGridViewModel<RecipeCorrectionHistoryTuple>(this.recipeCorrectionHistoryGridOptionsProvider.GetGridOptions(recipeCorrectionHistoryTuples));
        }

        // Saved values are matched by column name; columns without a saved entry keep the
        // provider's defaults. ColumnWidths may be null, in which case no widths are applied.
        foreach (ColumnDefiniton colDef in this.GridViewModel.Options.columnDefs)
        {
            if (this.settings.ColumnVisibility.TryGetValue(colDef.name, out var visibility))
            {
                colDef.visible = visibility;
            }

            if (this.settings.ColumnWidths?.TryGetValue(colDef.name, out var width) ?? false)
            {
                colDef.width = width;
            }
        }

        this.GridViewModel.EntitiesSelectionUpdateEvent += this.GridViewModelOnEntitiesSelectionUpdateEvent;
        this.GridViewModel.ColumnWidthChanged += this.OnColumnWidthChangedEvent;
        this.GridViewModel.ColumnVisibilityChanged += this.OnColumnVisibilityChangedEvent;
        // The rows are assigned even on the first call, and TriggerOptionsChanged notifies the
        // grid of the changed column settings and data.
        this.GridViewModel.Options.data = recipeCorrectionHistoryTuples;
        this.GridViewModel.TriggerOptionsChanged();
    }

    private void DataSourceOnRecipePredictionChanged(RecipePredictionChangedEventArgs recipePredictionChangedEventArgs)
    {
        this.UpdateFromDataSource();
    }

    private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
    {
        this.UpdateFromDataSource();
    }

    private void OnColumnVisibilityChangedEvent(object? sender, Domain.Events.ColumnVisibilityChangedEventArgs eventArgs)
    {
        var columnName = eventArgs.ColumnDefinitonName;
        var columnDefinition = this.GridViewModel?.Options.columnDefs.FirstOrDefault(colDef => colDef.name == columnName);

        if (columnDefinition != null)
        {
            // Stores the inverse of the column's current visible flag, so a column that is visible
            // now is saved as hidden.
            this.settings.ColumnVisibility[columnDefinition.name] = !columnDefinition.visible;
        }
    }

    private void OnColumnWidthChangedEvent(object? sender, ColumnWidthChangedEventArgs eventArgs)
    {
        // Any width other than "*" must parse to a positive integer and come with a column name;
        // otherwise, for example with "abc" or "0", nothing is saved.
        if (eventArgs.Width != "*")
        {
            if (!int.TryParse(eventArgs.Width, out int width) || width <= 0 || string.IsNullOrEmpty(eventArgs.ColumnDefinitonName))
            {
                return;
            }
        }

        if (eventArgs.Width == "*")
        {
            // A star width is saved as-is, without the checks above and without conversion to a
            // ratio.
            this.settings.ColumnWidths[eventArgs.ColumnDefinitonName] = "*";
            return;
        }

        // A pixel width is saved only if the conversion to a ratio of the grid width succeeds. It
        // is stored as the string produced by GetColumnWidthRatio and
        // GetColumnSettingsWidthString.
        if (UiGridConversionService.GetColumnWidthRatio(eventArgs.Width, eventArgs.Gridwidth, out double ratio))
        {
            this.settings.ColumnWidths[eventArgs.ColumnDefinitonName] = BaseGridViewModel.GetColumnSettingsWidthString(ratio);
        }
    }

    public override void Dispose()
    {
        // Each source is checked for null separately, so Dispose also works when Initialize never
        // ran or only partly ran.
        if (this.DataSource != null)
        {
            this.DataSource.SelectedSequenceChanged -= this.DataSourceOnSequenceChanged;
            this.DataSource.RecipePredictionChanged -= this.DataSourceOnRecipePredictionChanged;
        }

        if (this.Context != null)
        {
            this.Context.SelectionChanged -= this.SelectionChanged;
        }

        if (this.GridViewModel != null)
        {
            this.GridViewModel.EntitiesSelectionUpdateEvent -= this.GridViewModelOnEntitiesSelectionUpdateEvent;
            this.GridViewModel.ColumnWidthChanged -= this.OnColumnWidthChangedEvent;
            this.GridViewModel.ColumnVisibilityChanged -= this.OnColumnVisibilityChangedEvent;
        }
    }
}
