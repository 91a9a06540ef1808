/*
 * Grid widget view model that shows patches under a title made of a localized label and a
 * condition suffix, and supplies no print measurement classification filter to its base class.
 * Each time grid settings are applied, it subscribes again to the grid's process-color sort event
 * and keeps an unsubscribe delegate. A lock guards that delegate, so an earlier subscription is
 * removed before a new one is added. Each sort change is then written into the widget's grid chart
 * settings.
 */
using System;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ColibriModule;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.Interfaces.Services;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Widgets.AttributeSelection;
using Selratia.Ui.Widgets.AttributeSelection.ViewModels;
using Selratia.Ui.Widgets.GridChart.ViewModels;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Widgets.GridChart.ViewModels;

public class AllPatchesGridWidgetViewModel(IColibriLoggerSingleton log, AttributeSelectionViewModel attributeSelectionViewModel, IObjectFactory objectFactory, Ui.ContextMenu.AllSamplesGridContextMenuUiService allSamplesGridContextMenuUiService, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    : AbstractColorQualityFilteredBaseGridWidgetViewModel(log, attributeSelectionViewModel, objectFactory, allSamplesGridContextMenuUiService, colibriClaimsPrincipalProvider), IAllPatchesGridWidget
{
    /// <summary>
    /// Undo step for the current sort-event subscription; it is null when nothing is registered or
    /// after it has been run.
    /// </summary>
    private Action? unregisterProcessColorSelectionHandlerAction = null;

    private readonly object lockObject = new();

    protected override PrintMeasurementClassification? PrintMeasurementClassificationFilter => null;

    private void UnregisterProcessColorSelectionRegistration()
    {
        lock (lockObject)
        {
            // Running and clearing the delegate under one lock means two callers cannot both run
            // the same unsubscribe.
            unregisterProcessColorSelectionHandlerAction?.Invoke();
            unregisterProcessColorSelectionHandlerAction = null;
        }
    }

    protected override void UpdateFromGridSettings(JobType jobType)
    {
        base.UpdateFromGridSettings(jobType);
        // The old handler is detached first; without this, every settings update would stack
        // another handler, and one sort change would update the settings several times.
        UnregisterProcessColorSelectionRegistration();

        AttributeGridViewModel.ProcessColorColumnSortColumnSelectionChanged +=
            OnSortAllPatchesColumnSelectionChangedHandler;
        this.unregisterProcessColorSelectionHandlerAction = () =>
        {
            AttributeGridViewModel.ProcessColorColumnSortColumnSelectionChanged -=
                OnSortAllPatchesColumnSelectionChangedHandler;
        };
    }

    public override string Title
    {
        get
        {
            var title = LiteralsResx.AllPatches;
            // The suffix is appended only when a condition selection view model exists; otherwise
            // the title is the bare label.
            if (AttributeSelectionViewModel.ConditionSelectionViewModel is not null) {
                title += AttributeSelectionViewModel.ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList, true, DataSource.DefaultConditionOid);
            }
            return title;
        }
    }

    private void OnSortAllPatchesColumnSelectionChangedHandler(object? _, ColumnSortSelectionChangedEventArgs eventArgs)
    {
        // The change is stored only when GetSettings returns a GridChartSettingsModel; any other
        // result drops it. The sort columns are keyed by the JobMeasEvalAttributeContext type.
        if (GetSettings() is GridChartSettingsModel gridChartSettings) {
            gridChartSettings.AttributeSelectionSettings.UpdateSortSettings(typeof(Domain.Attributes.AttributeContextImplementation.JobMeasEvalAttributeContext), eventArgs.SortColumns);
        }
    }
}
