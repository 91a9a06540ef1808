/*
 * Shows the measurements of a color quality job in a grid and backs the grid's context menu.
 * Update reads the condition filter from the attribute selection. When several job conditions
 * match, it shows the data of all conditions as returned. Otherwise it picks one condition, keeps
 * only the entities whose print classification equals the subclass's filter, and sorts them. The
 * context menu is rebuilt on each UpdateContextMenuCommand and handed to the JavaScript view, and
 * a chosen item id is run in the background by the context menu service.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Domain.Attributes.AttributeImplementation;
using Selratia.Domain.Commands;
using Selratia.Domain.Constants;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DomainMethods.ColorQualityAggregate;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Framework.DependencyInjection;
using Selratia.Ui.ContextMenu;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Widgets.AttributeSelection.ViewModels;
using ObriLin.Core.Commands;
using Selratia.Localization.Abstractions;
using Selratia.Ui.Main.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Selratia.Ui.Widgets.GridChart.ViewModels;

#nullable enable
public abstract class AbstractColorQualityFilteredBaseGridWidgetViewModel : AbstractGridChartViewModel<JobMeasEvalAttributeContext, IHasSamplesAndTargetContexts>
{
  /// <summary>
  /// Builds the menu entries and runs the chosen entry; both calls get the root view model, the
  /// selected measurements, all grid measurements and the data source.
  /// </summary>
  private readonly AllSamplesGridContextMenuUiService allSamplesGridContextMenuUiService;

  private RamphastosVoidCommand? updateContextMenuCommand;

  private RamphastosCommand? executeContextMenuCommand;

  private ImprovedObservableCollection<MenuNode>? contextMenuItems;

  /// <summary>
  /// Set by each subclass; null turns the classification filter off, so every entity is shown.
  /// </summary>
  protected abstract PrintMeasurementClassification? PrintMeasurementClassificationFilter { get; }

  /// <summary>
  /// Created on first use; InitContextMenu must run before the callback so that the JavaScript view
  /// gets the freshly built items rather than the previous list.
  /// </summary>
  public RamphastosVoidCommand UpdateContextMenuCommand => updateContextMenuCommand ?? CreateCommand(ref updateContextMenuCommand, delegate
  {
    InitContextMenu();
    ((dynamic)base.JavaScriptViewModel).renderContextMenuCallBackWithMenuItems(ContextMenuItems);
  }, "UpdateContextMenuCommand");

  /// <summary>
  /// The item id comes from the view and is passed unchanged to ExecuteContextMenuCommandItem.
  /// </summary>
  public RamphastosCommand ExecuteContextMenuCommand => executeContextMenuCommand ?? CreateCommand<string>(ref executeContextMenuCommand, delegate(string itemId)
  {
    ExecuteContextMenuCommandItem(itemId);
  }, "ExecuteContextMenuCommand");

  public ImprovedObservableCollection<MenuNode> ContextMenuItems
  {
    get
    {
      return contextMenuItems;
    }
    private set
    {
      SetValue(ref contextMenuItems, value, "ContextMenuItems");
    }
  }

  protected AbstractColorQualityFilteredBaseGridWidgetViewModel(IColibriLoggerSingleton log, AttributeSelectionViewModel attributeSelectionViewModel, IObjectFactory objectFactory, AllSamplesGridContextMenuUiService allSamplesGridContextMenuUiService, IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    : base(log, attributeSelectionViewModel, objectFactory, colibriClaimsPrincipalProvider)
  {
    this.allSamplesGridContextMenuUiService = allSamplesGridContextMenuUiService;
  }

  protected override void Update()
  {
    Logger.DebugFormat("{0}.{1}", GetType().Name, "Update");
    IEvaluationCondition filter = base.AttributeSelectionViewModel.ConditionSelectionViewModel.GetEvaluationCondition();
    // Keeps the job conditions matching the filter; the count decides whether one condition or all
    // of them are shown.
    JobCondition[] array = (from c in ((IHasJobConditions)base.DataSource).JobConditions
                            where EvaluationConditionExtension.FitsEvaluationFilter(c, filter)
                            select c).ToArray();
    // With two or more matches, the tuples for all conditions go to the grid without
    // classification filtering or ordering.
    if (array.Length > 1)
    {
      Logger.DebugFormat("'{0}' conditions selected with filter '{1}' - show all.", array.Length, EvaluationConditionExtension.EvaluationDisplayString(filter));
      Update(base.DataSource.GetMeasurementsTargetTuplesForAllConditions());
    }
    else
    {
      // The array holds zero or one condition here; GetDefault receives it together with the oid
      // of the data source's default condition to choose the condition to show.
      JobCondition @default = JobConditionExtensions.GetDefault(array, ((IHasDefaultJobCondition)base.DataSource).DefaultCondition.ConditionOid);
      MeasurementsTargetTuple measurementsTargetTuples = base.DataSource.GetMeasurementsTargetTuples(@default);
      // Filtering runs before ordering, so only the kept entities are sorted; the target contexts
      // pass through unchanged.
      Update(new MeasurementsTargetTuple(OrderContexts(FilterContexts(measurementsTargetTuples.EntitiesWithAttributeContexts)), measurementsTargetTuples.TargetAttributeContexts));
    }
  }

  private IEnumerable<IEntityWithAttributeContext> FilterContexts(IEnumerable<IEntityWithAttributeContext> entitiesToBeFiltered)
  {
    if (!PrintMeasurementClassificationFilter.HasValue)
    {
      return entitiesToBeFiltered;
    }
    // An entity without a context, print attribute or value yields null, which never equals the
    // non-null filter, so such entities are dropped.
    return entitiesToBeFiltered.Where((IEntityWithAttributeContext entity) => entity?.AttributeContext?.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>()?.Value?.Classification == PrintMeasurementClassificationFilter);
  }

  private static IEnumerable<IEntityWithAttributeContext> OrderContexts(IEnumerable<IEntityWithAttributeContext> entitiesToBeOrdered)
  {
    // Sorts by fulltone id ascending, then by breakdown level descending within equal ids, e.g.
    // (id 2, level 1), (1, 0), (1, 3) become (1, 3), (1, 0), (2, 1); missing keys become null,
    // which the default comparer puts first when ascending and last when descending.
    return entitiesToBeOrdered.OrderBy((IEntityWithAttributeContext entity) => entity?.AttributeContext?.GetOrCreateAttribute<AttrJobMeasMetaDataPrint>()?.Value?.FulltoneId).ThenByDescending((IEntityWithAttributeContext entity) => (entity?.AttributeContext?.GetOrCreateAttribute<AttrTargetBreakdownLevel>())?.Value);
  }

  private void InitContextMenu()
  {
    // If the root is not an IModalStackProviderAndMainViewModel, the cast yields null and that
    // null goes to the service.
    MenuBranch menuBranch = allSamplesGridContextMenuUiService.InitContextMenu(base.Root as IModalStackProviderAndMainViewModel, GetSelectedJobMeasurements(), GetAllJobMeasurements(), base.DataSource);
    // Only the children of the returned branch become menu items; assigning a new collection
    // raises the property change for ContextMenuItems.
    ContextMenuItems = new ImprovedObservableCollection<MenuNode>((IEnumerable<MenuNode>)menuBranch.SubItems.ToList());
  }

  private List<JobMeasurement> GetSelectedJobMeasurements()
  {
    return GetGridElementsAsJobMeasurements(AttributeGridViewModel.AllSelectedElementOids);
  }

  private List<JobMeasurement> GetAllJobMeasurements()
  {
    // Takes the oid of every row in the grid data, not only the selected rows.
    return GetGridElementsAsJobMeasurements(AttributeGridViewModel.Options.data.Select((AttributeContext i) => i.Oid));
  }

  private List<JobMeasurement> GetGridElementsAsJobMeasurements(IEnumerable<Guid> selectedOids)
  {
    // Elements that are not JobMeasEvalAttributeContext map to a null measurement.
    return GetGridElements(selectedOids, (Guid oid) => (AttributeGridViewModel.GetElement(oid) as JobMeasEvalAttributeContext)?.Measurement);
  }

  private void ExecuteContextMenuCommandItem(string itemId)
  {
    try
    {
      // The work runs in the background and is not awaited, so failures inside it never reach the
      // catch below; they are handled inside the task and through the result check.
      Task.Factory.StartNew(async delegate
      {
        try
        {
          // The selected and all measurements are read when the task runs, so they reflect the
          // grid state at that moment rather than at the click.
          ICommandResultBase commandResultBase = await allSamplesGridContextMenuUiService.ExecuteContextMenuCommandsAsync(itemId, this.Root as IModalStackProviderAndMainViewModel, GetSelectedJobMeasurements(), GetAllJobMeasurements(), base.DataSource, RamphastosCancellationToken).ConfigureAwait(continueOnCapturedContext: false);
          // A failed result is logged and shown as a danger toast carrying the result message.
          if (!commandResultBase.Success)
          {
            Logger.Error(commandResultBase.Message);
            CreateToastr(commandResultBase.Message, LiteralsResx.ColorQuality, ToastModel.ToastrTypeEnum.Danger, ToastModel.ToastrMessageTypeEnum.Debug);
          }
        }
        catch (Exception innerEx)
        {
          ShowErrorAndLogDetails(Logger, innerEx, ColibriModule.ColibriModuleEnum.ColorQuality, "ExecuteContextMenuCommandItem");
        }
      }, RamphastosCancellationToken);
    }
    catch (Exception ex)
    {
      ShowErrorAndLogDetails(Logger, ex, ColibriModule.ColibriModuleEnum.ColorQuality, "ExecuteContextMenuCommandItem");
    }
  }
}
#nullable restore
