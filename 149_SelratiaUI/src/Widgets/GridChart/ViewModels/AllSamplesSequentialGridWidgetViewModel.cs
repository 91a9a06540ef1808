using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Commands;
using static Selratia.Domain.Constants.ColibriModule;
using static Selratia.Domain.Constants.ToastModel;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.Events;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Interfaces.Ui.Widgets;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Localization.Abstractions;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Main.Models;
using Selratia.Ui.Widgets.AttributeSelection.ViewModels;
using ObriLin.Core.Commands;

namespace Selratia.Ui.Widgets.GridChart.ViewModels;

/// <summary>
/// Grid widget listing every sample against its target for the selected print condition, or pooled
/// over all conditions when the filter matches more than one. It also builds and runs the context
/// menu for the selected rows.
/// </summary>
public class AllSamplesSequentialGridWidgetViewModel
    : AbstractGridChartViewModel<JobMeasEvalAttributeContext, IHasSamplesAndTargetContextsSequential>,
        IAllSamplesSequentialGridWidget
{

    #region fields

    /// <summary>
    /// Supplies both the menu tree and the action execution, so the menu shown and the action run
    /// come from the same service.
    /// </summary>
    private readonly AllSamplesGridContextMenuUiService allSamplesGridContextMenuUiService;
    private RamphastosVoidCommand updateContextMenuCommand;
    private RamphastosCommand executeContextMenuCommand;
    private ImprovedObservableCollection<MenuNode> contextMenuItems;

    #endregion

    #region events & event handling

    /// <inheritdoc/>
    public AllSamplesSequentialGridWidgetViewModel(IColibriLoggerSingleton log, AttributeSelectionViewModel attributeSelectionViewModel, IObjectFactory objectFactory,
        AllSamplesGridContextMenuUiService allSamplesGridContextMenuUiService, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider) : base(log, attributeSelectionViewModel, objectFactory, colibriClaimsPrincipalProvider)
    {
        this.allSamplesGridContextMenuUiService = allSamplesGridContextMenuUiService;
    }

    #endregion

    #region abstract overrrides

    /// <summary>
    /// Update this view
    /// </summary>
    protected override void Update()
    {
        // check if selecter condition filter only selects a single condition
        IEvaluationCondition filter = AttributeSelectionViewModel.ConditionSelectionViewModel.GetEvaluationCondition();
        // Materialized once so the count check and the default lookup below work on the same
        // filtered set.
        var jobConditions = DataSource.JobConditions.Where(c => c.FitsEvaluationFilter(filter)).ToArray();

        // More than one matching condition cannot be shown as a single condition, so the pooled
        // tuples of all conditions are shown instead.
        if (jobConditions.Length > 1)
        {
            // log if more than one condition
            Logger.DebugFormat("'{0}' conditions selected with filter '{1}' - show all.", jobConditions.Length, filter.EvaluationDisplayString());
            // show pooled data
            Update(DataSource.GetMeasurementsTargetTuplesForAllConditions());
            // Title depends on the condition selection, so it is re-raised after every refresh
            // path.
            OnPropertyChanged (nameof (Title));
            return;
        }

        // With zero or one matching condition this picks the default among them; null means
        // nothing matched.
        var defaultCondition = jobConditions.GetDefault(DataSource.DefaultCondition.ConditionOid);
        if (defaultCondition != null)
        {
            // show all reference tuples for selected job condition
            Update(DataSource.GetMeasurementsTargetTuples(defaultCondition));
            OnPropertyChanged(nameof(Title));
            return;
        }

        // default condition not found, warn and show default condition
        Logger.Error("Could not find selected condition. Showing default condition instead");
        // Fallback when the filter matches no condition, so the grid is never left without data.
        Update(DataSource.GetMeasurementsTargetTuples(
            DataSource.DefaultCondition));
        OnPropertyChanged (nameof (Title));
    }

    #endregion

    #region implement interface IAllSamplesSequentialGridWidget

    /// <summary>
    /// This method init context menu items
    /// </summary>
    private void InitContextMenu()
    {
        // The menu depends on the current selection, so it is rebuilt each time it is requested
        // rather than cached.
        var recursiveMenuBranch = allSamplesGridContextMenuUiService.InitContextMenu(Root as IModalStackProviderAndMainViewModel,
            GetSelectedJobMeasurements(),
            GetAllJobMeasurements(),
            DataSource);

        // Only the children of the returned root branch are shown; the root node itself is not a
        // menu entry.
        ContextMenuItems = new ImprovedObservableCollection<MenuNode>(recursiveMenuBranch.SubItems.ToList());
    }

    /// <summary>
    /// Get all currently selected job measurements
    /// </summary>
    /// <returns></returns>
    private List<JobMeasurement> GetSelectedJobMeasurements()
    {
        var selectedJobMeasurements = GetGridElementsAsJobMeasurements(AttributeGridViewModel.AllSelectedElementOids);
        return selectedJobMeasurements;
    }


    /// <summary>
    /// Get all job measurements
    /// </summary>
    /// <returns></returns>
    private List<JobMeasurement> GetAllJobMeasurements()
    {
        // Takes every row currently held by the grid, not only the selected ones.
        var allJobMeasurements = GetGridElementsAsJobMeasurements(AttributeGridViewModel.Options.data.Select(i => i.Oid));
        return allJobMeasurements;
    }

    /// <summary>
    /// Get a list of grid items from a given elements list as JobMeasurement if possible
    /// </summary>
    /// <returns></returns>
    private List<JobMeasurement> GetGridElementsAsJobMeasurements(IEnumerable<Guid> selectedOids)
    {
        // Rows whose element is not a JobMeasEvalAttributeContext, or has no measurement, map to
        // null here.
        var selectedJobMeasurements = GetGridElements(selectedOids,
                oid => (AttributeGridViewModel.GetElement(oid) as JobMeasEvalAttributeContext)?.Measurement);

        return selectedJobMeasurements;
    }

    /// <summary>
    /// Update the context menu
    /// </summary>
    public RamphastosVoidCommand UpdateContextMenuCommand => updateContextMenuCommand ??
                                                         CreateCommand(ref updateContextMenuCommand, () =>
                                                         {
                                                             // The menu is rebuilt before it is handed to the
                                                             // script side, so the rendered items always match
                                                             // the current selection.
                                                             InitContextMenu();
                                                             ((dynamic)JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuItems);
                                                         });

    /// <summary>
    /// Execute a context menu command
    /// </summary>
    public RamphastosCommand ExecuteContextMenuCommand => executeContextMenuCommand ??
                                                          CreateCommand<string>(ref executeContextMenuCommand, itemId =>
                                                          {
                                                              ExecuteContextMenuCommandItem(itemId);
                                                          });

    /// <summary>
    /// Execute the context menu command
    /// </summary>
    /// <param name="itemId"></param>
    private void ExecuteContextMenuCommandItem(string itemId)
    {
        try
        {
            // Runs the action off the calling thread; because the task is not awaited, exceptions
            // thrown inside it are caught inside the task, not by the catch below.
            Task.Factory.StartNew(async () =>
                {
                    try
                    {
                    // Captured before the action runs so the change handler watches the
                    // measurements that were selected when the action started.
                    var selectedJobMeasurements = GetSelectedJobMeasurements();

                    // attach change event handler to update views
                    PropertyChangedEventHandler measurementChangedHandler = null;
                    // One shared handler instance so it can be removed from every measurement
                    // after the first change fires.
                    measurementChangedHandler = (sender, e) =>
                    {
                        // when measurement is updated, change selected color quality to update views needing changed information (e.g. delta e chart)
                        var sequence = selectedJobMeasurements.FirstOrDefault()?.JobSequence;

                        // detach the handler after the first change
                        foreach (var changedMeasurement in selectedJobMeasurements)
                        {
                            // Detached from all measurements so a multi-row action raises the
                            // sequence refresh once, not once per changed property.
                            changedMeasurement.PropertyChanged -= measurementChangedHandler;
                        }

                        // after a short delay - early enough to have other views updated even if usecase was updating color quality values
                        _ = Task.Run(async () =>
                        {
                            // The one-second delay gives the action time to finish updating
                            // color-quality values before dependent views such as the delta E
                            // chart refresh.
                            await Task.Delay(TimeSpan.FromSeconds(1));
                            // Uses the sequence of the first selected measurement only; with an
                            // empty selection the sequence is null and nothing is raised.
                            sequence?.ColorQuality?.RaiseSequenceChangedEvent(new SelectedJobSequenceChangedEventArgs(sequence?.Oid ?? Guid.Empty));
                        });
                    };

                    foreach (var measurement in selectedJobMeasurements)
                    {
                        measurement.PropertyChanged += measurementChangedHandler;
                    }

                    // The selection is read again here, so rows selected after the handler was
                    // attached are passed to the action.
                    var executeContextMenuCommandResult = await allSamplesGridContextMenuUiService.ExecuteContextMenuCommandsAsync(
                        itemId,
                        Root as IModalStackProviderAndMainViewModel,
                        GetSelectedJobMeasurements(),
                        GetAllJobMeasurements(),
                        DataSource,
                        RamphastosCancellationToken).ConfigureAwait(false);

                    // On success the views refresh through the attached measurement handler;
                    // nothing more is done here.
                    if (executeContextMenuCommandResult.Success)
                    {
                        return;
                    }

                    if (!executeContextMenuCommandResult.Success)
                    {
                        Logger.Error(executeContextMenuCommandResult.Message);
                        // A failure is both logged and shown as an error toast, using the message
                        // returned by the service.
                        CreateToastr(
                            executeContextMenuCommandResult.Message,
                            LiteralsResx.ColorQuality,
                            ToastrTypeEnum.Error,
                            ToastrMessageTypeEnum.Code);
                    }
                    }
                    catch (Exception ex)
                    {
                        ShowErrorAndLogDetails(Logger, ex, ColibriModuleEnum.Ui, nameof (ExecuteContextMenuCommandItem));
                    }
                },
                RamphastosCancellationToken);
        }
        catch (Exception e)
        {
            // Covers only failures while scheduling the task, not failures inside the action.
            ShowErrorAndLogDetails(Logger, e, ColibriModuleEnum.Ui, nameof (ExecuteContextMenuCommandItem));
        }
    }

    /// <summary>
    /// The context menu recursive items of the current view
    /// </summary>
    public ImprovedObservableCollection<MenuNode> ContextMenuItems
    {
        get => contextMenuItems;
        private set => SetValue(ref contextMenuItems, value);
    }

    /// <summary>
    /// Title
    /// </summary>
    public override string Title
    {
        // Localized base title plus the condition postfix; the postfix is skipped while there is
        // no condition selection model.
        get
        {
            // default condition
            var result = LiteralsResx.SAMPLES;
            if (AttributeSelectionViewModel.ConditionSelectionViewModel != null)
            {
                // postfix (extended name)
                result += AttributeSelectionViewModel.ConditionSelectionViewModel.GetConditionPostFix (DataSource.ConditionNameAndOidList, true, DataSource.DefaultConditionOid);
            }

            return result;
        }
    }

    #endregion

}
