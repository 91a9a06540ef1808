/*
 * Narrows the shared color-quality grid to process color measurements and keeps the user's sort
 * order on the process color columns in the widget settings. Each grid-settings update runs the
 * base update, drops any earlier subscription and subscribes again to the grid's sort-change
 * event, keeping a removal action for later. The sort handler writes the new sort columns into the
 * grid chart settings, and Dispose runs the stored removal so the grid stops calling into a
 * disposed widget.
 */
using System;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Widgets.AttributeSelection;
using Selratia.Ui.Widgets.AttributeSelection.ViewModels;

namespace Selratia.Ui.Widgets.GridChart.ViewModels;

public class ProcessColorsGridWidgetViewModel 
    : AbstractColorQualityFilteredBaseGridWidgetViewModel,
        IProcessColorsGridWidget
{

    #region fields

    /// <summary>
    /// Guards running and clearing the stored removal action as one step.
    /// </summary>
    private readonly Object lockObject = new();
    /// <summary>
    /// Removes the current sort-change subscription; null when no subscription is held.
    /// </summary>
    private Action unregisterProcessColorSelectionHandlerAction;

    /// <inheritdoc/>
    public ProcessColorsGridWidgetViewModel(IColibriLoggerSingleton log, AttributeSelectionViewModel attributeSelectionViewModel,
        IObjectFactory objectFactory, AllSamplesGridContextMenuUiService allSamplesGridContextMenuUiService,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) 
        : base(log, attributeSelectionViewModel, objectFactory, allSamplesGridContextMenuUiService, colibriClaimsPrincipalProvider)
    {
    }

    #endregion

    #region not public

    /// <summary>
    /// Unregister collection changed event handler
    /// </summary>
    private void UnregisterProcessColorSelectionRegistration()
    {
        lock (lockObject)
        {
            // Running the action and nulling it together means a later call, such as Dispose after
            // an update, finds null and removes nothing twice.
            unregisterProcessColorSelectionHandlerAction?.Invoke();
            unregisterProcessColorSelectionHandlerAction = null;
        }
    }

    #endregion

    #region override

    /// <inheritdoc/>
    protected override void UpdateFromGridSettings(JobType jobType)
    {
        base.UpdateFromGridSettings(jobType);

        // Without this step each settings update would add one more subscription, and a single
        // sort change would then write the settings once per update.
        UnregisterProcessColorSelectionRegistration();

        AttributeGridViewModel.ProcessColorColumnSortColumnSelectionChanged += OnSortProcessColorColumnSelectionChangedHandler;

        // create unregister action
        unregisterProcessColorSelectionHandlerAction = () =>
        {
            AttributeGridViewModel.ProcessColorColumnSortColumnSelectionChanged -= OnSortProcessColorColumnSelectionChangedHandler;
        };

    }

    #endregion

    #region override overridables

    /// <inheritdoc/>
    protected override PrintMeasurementClassification? PrintMeasurementClassificationFilter => PrintMeasurementClassification.Process;

    /// <summary>
    /// Title
    /// </summary>
    public override string Title
    {
        // Localized process colors text, followed by the condition postfix when a condition
        // selection view model exists.
        get
        {
            // default condition
            var result = LiteralsResx.ProcessColors;
            if (AttributeSelectionViewModel.ConditionSelectionViewModel != null)
            {
                // postfix (extended name)
                result += AttributeSelectionViewModel.ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList, true, DataSource.DefaultConditionOid);
            }

            return result;
        }
    }

    #endregion

    #region events & event handling

    /// <summary>
    /// On sort process color column selection changed handler
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void OnSortProcessColorColumnSelectionChangedHandler(object sender, ColumnSortSelectionChangedEventArgs eventArgs)
    {
        // Only a GridChartSettingsModel carries attribute selection settings; null or any other
        // settings type makes the sort change a no-op.
        if (GetSettings() is GridChartSettingsModel gridChartSettings)
        {
            // The sort columns are stored with the JobMeasEvalAttributeContext type as their key.
            gridChartSettings.AttributeSelectionSettings.UpdateSortSettings(typeof(JobMeasEvalAttributeContext), eventArgs.SortColumns);
        }
    }

    /// <summary>
    /// Override of base dispose - needed in order to unsubscribe unregister the collection change event handler
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        // Runs after base disposal; a second Dispose finds the action already null.
        UnregisterProcessColorSelectionRegistration();
    }

    #endregion

}
