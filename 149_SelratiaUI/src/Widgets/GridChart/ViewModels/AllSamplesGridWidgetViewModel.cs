/*
 * Samples grid view model over job measurement contexts: it loads measurement/target tuples for
 * the conditions that the evaluation filter selects, and titles itself from a localized label plus
 * a condition suffix. Its context menu is rebuilt on request from the selected rows and all rows
 * through the context menu service, then passed to the JavaScript view. A chosen item runs as a
 * background task that watches the selected measurements and, after their first property change,
 * raises a delayed sequence-changed event. Process-color sort changes are saved to grid settings
 * through a subscription that is renewed on each settings update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Selratia.Domain.Constants;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Widgets.AttributeSelection;
using Selratia.Ui.Widgets.AttributeSelection.ViewModels;
using ObriLin.Core.Commands;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Localization.Abstractions;
using Selratia.Domain.Interfaces.Ui;
using Selratia.Domain.Extensions;
using Selratia.Framework.DependencyInjection;

namespace Selratia.Ui.Widgets.GridChart.ViewModels;

public class AllSamplesGridWidgetViewModel(IColibriLoggerSingleton log, AttributeSelectionViewModel attributeSelectionViewModel, IObjectFactory objectFactory, AllSamplesGridContextMenuUiService allSamplesGridContextMenuUiService, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    : AbstractGridChartViewModel<JobMeasEvalAttributeContext, IHasSamplesAndTargetContexts>(log, attributeSelectionViewModel, objectFactory, colibriClaimsPrincipalProvider), IAllSamplesGridWidget
{
    private Action? unregisterProcessColorSelectionHandlerAction = null;

    private readonly object lockObject = new();

    /// <summary>
    /// The data set depends on how many job conditions fit the filter: if 3 fit, all conditions are
    /// loaded. With 0 or 1, GetDefault with the default condition oid picks one. If it returns
    /// null, an error is logged and the default condition is shown. Title is raised in every branch
    /// because its suffix follows the selection.
    /// </summary>
    protected override void Update()
    {
        var filter = AttributeSelectionViewModel.ConditionSelectionViewModel.GetEvaluationCondition();
        var jobConditions = DataSource.JobConditions.Where(c => c.FitsEvaluationFilter(filter)).ToArray();
        if (jobConditions.Length > 1) {
            Logger.DebugFormat("'{0}' conditions selected with filter '{1}' - show all.", jobConditions.Length, filter.EvaluationDisplayString());
            Update(DataSource.GetMeasurementsTargetTuplesForAllConditions());
            OnPropertyChanged(nameof(Title));
        } else {
            var jobCondition = jobConditions.GetDefault(DataSource.DefaultCondition.ConditionOid);
            if (jobCondition is not null) {
                Update(DataSource.GetMeasurementsTargetTuples(jobCondition));
                OnPropertyChanged(nameof(Title));
            } else {
                Logger.Error("Could not find selected condition. Showing default condition instead");
                Update(DataSource.GetMeasurementsTargetTuples(DataSource.DefaultCondition));
                OnPropertyChanged(nameof(Title));
            }
        }
    }

    private void UnregisterProcessColorSelectionRegistration()
    {
        lock (lockObject)
        {
            unregisterProcessColorSelectionHandlerAction?.Invoke();
            unregisterProcessColorSelectionHandlerAction = null;
        }
    }

    /// <summary>
    /// Same renewal as in the other grid widget: unsubscribe first so handlers never accumulate
    /// across settings updates.
    /// </summary>
    protected override void UpdateFromGridSettings(JobType jobType)
    {
        base.UpdateFromGridSettings(jobType);
        UnregisterProcessColorSelectionRegistration();

        AttributeGridViewModel.ProcessColorColumnSortColumnSelectionChanged +=
            OnSortAllPatchesColumnSelectionChangedHandler;
        this.unregisterProcessColorSelectionHandlerAction = () =>
        {
            AttributeGridViewModel.ProcessColorColumnSortColumnSelectionChanged -=
                OnSortAllPatchesColumnSelectionChangedHandler;
        };
    }

    private void OnSortAllPatchesColumnSelectionChangedHandler(object? _, ColumnSortSelectionChangedEventArgs eventArgs)
    {
        if (GetSettings() is GridChartSettingsModel gridChartSettings) {
            gridChartSettings.AttributeSelectionSettings.UpdateSortSettings(typeof(Domain.Attributes.AttributeContextImplementation.JobMeasEvalAttributeContext), eventArgs.SortColumns);
        }
    }

    /// <summary>
    /// The context-menu service is kept as a field because the base constructor does not receive
    /// it, and the menu methods need it.
    /// </summary>
    private readonly AllSamplesGridContextMenuUiService allSamplesGridContextMenuUiService = allSamplesGridContextMenuUiService;

    private void InitContextMenu()
    {
        // Root is cast with as, so the service gets null when the root is not an
        // IModalStackProviderAndMainViewModel. The top-level sub items become a fresh collection,
        // which replaces the property.
        MenuBranch contextMenu = allSamplesGridContextMenuUiService.InitContextMenu(Root as IModalStackProviderAndMainViewModel, GetSelectedJobMeasurements(), GetAllJobMeasurements(), DataSource);
        ContextMenuItems = new ImprovedObservableCollection<MenuNode>(contextMenu.SubItems.ToList());
    }

    private List<JobMeasurement> GetSelectedJobMeasurements()
    {
        return GetGridElementsAsJobMeasurements(AttributeGridViewModel.AllSelectedElementOids);
    }

    private List<JobMeasurement> GetAllJobMeasurements()
    {
        // All rows are taken from the grid's data options by oid, independent of the selection.
        return GetGridElementsAsJobMeasurements(AttributeGridViewModel.Options.data.Select(i => i.Oid));
    }

    private List<JobMeasurement> GetGridElementsAsJobMeasurements(IEnumerable<Guid> selectedOids)
    {
        // An element that is not a JobMeasEvalAttributeContext maps to null; the ! only silences
        // the nullable warning.
        return GetGridElements(selectedOids, oid => (AttributeGridViewModel.GetElement(oid) as JobMeasEvalAttributeContext)?.Measurement!);
    }

    /// <summary>
    /// The command is created once and cached in its field. Each run rebuilds the menu from the
    /// current selection, then calls the view's callback through dynamic, so a missing callback
    /// fails only at run time.
    /// </summary>
    public RamphastosVoidCommand UpdateContextMenuCommand => updateContextMenuCommand ?? CreateCommand(ref updateContextMenuCommand, () =>
    {
        this.InitContextMenu();
        ((dynamic)this.JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuItems);
    }, "UpdateContextMenuCommand");

    public RamphastosCommand ExecuteContextMenuCommand => executeContextMenuCommand ?? CreateCommand(ref executeContextMenuCommand, (string itemId) =>
    {
        ExecuteContextMenuCommandItem(itemId);
    }, "ExecuteContextMenuCommand");

    private RamphastosVoidCommand? updateContextMenuCommand = null;

    private RamphastosCommand? executeContextMenuCommand = null;

    private ImprovedObservableCollection<MenuNode> contextMenuItems = null!;

    public ImprovedObservableCollection<MenuNode> ContextMenuItems
    {
        get => contextMenuItems;
        private set => SetValue(ref contextMenuItems, value);
    }

    public override string Title
    {
        get {
            var title = LiteralsResx.SAMPLES;
            if (AttributeSelectionViewModel.ConditionSelectionViewModel is not null) {
                title += AttributeSelectionViewModel.ConditionSelectionViewModel?.GetConditionPostFix(DataSource.ConditionNameAndOidList, true, DataSource.DefaultConditionOid);
            }
            return title;
        }
    }

    /// <summary>
    /// The work runs on a new task. Unwrap is needed because StartNew with an async lambda returns
    /// a task of a task; without it, the continuation would watch only the outer task, which ends
    /// at the first await, and faults inside the lambda would be missed. Faults are reported by the
    /// OnlyOnFaulted continuation; the catch only sees errors raised while starting the task.
    /// </summary>
    private void ExecuteContextMenuCommandItem(string itemId)
    {
        try {
            Task.Factory.StartNew(async () =>
            {
                // The selection is read once, so later selection changes do not alter what this
                // command acts on.
                var selectedJobMeasurements = GetSelectedJobMeasurements();

                // On the first property change of any selected measurement, the handler detaches
                // itself from all of them so it does not run again. The sequence comes from the
                // first selected measurement.
                void OnSelectedJobMeasurementPropertyChanged(object? sender, PropertyChangedEventArgs e)
                {
                    var sequence = selectedJobMeasurements.FirstOrDefault()?.JobSequence;
                    foreach (var jobMeasurement in selectedJobMeasurements) {
                        jobMeasurement.PropertyChanged -= OnSelectedJobMeasurementPropertyChanged;
                    }

                    // The sequence-changed event is raised on the thread pool one second after the
                    // change.
                    Task.Run(async () => {
                        await Task.Delay(TimeSpan.FromSeconds(1));
                        sequence?.ColorQuality?.RaiseSequenceChangedEvent(new SelectedJobSequenceChangedEventArgs(sequence?.Oid ?? Guid.Empty));
                    });
                }

                // Subscribing before the command runs lets changes made by the command itself
                // trigger the refresh.
                foreach (var selectedJobMeasurement in selectedJobMeasurements) {
                    selectedJobMeasurement.PropertyChanged += OnSelectedJobMeasurementPropertyChanged;
                }

                // ConfigureAwait(false) lets the result handling continue off the original
                // context.
                var commandResult = await allSamplesGridContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId, Root as IModalStackProviderAndMainViewModel, selectedJobMeasurements, GetAllJobMeasurements(), DataSource, RamphastosCancellationToken).ConfigureAwait(false);
                // On success nothing more happens; on failure the message is logged and also shown
                // as an error toast.
                if (commandResult.Success) {
                    return;
                } else if (commandResult.Success is false) {
                    Logger.Error(commandResult.Message);
                    this.CreateToastr(commandResult.Message, LiteralsResx.ColorQuality, ToastrTypeEnum.Error, ToastrMessageTypeEnum.Message);
                }
            }, RamphastosCancellationToken).Unwrap().ContinueWith(t => this.ShowErrorAndLogDetails(Logger, t.Exception!.GetBaseException(), ColibriModuleEnum.UI, nameof(ExecuteContextMenuCommandItem)), TaskContinuationOptions.OnlyOnFaulted);
        } catch (Exception ex) {
            this.ShowErrorAndLogDetails(Logger, ex, ColibriModuleEnum.UI, nameof(ExecuteContextMenuCommandItem));
        }
    }
}
