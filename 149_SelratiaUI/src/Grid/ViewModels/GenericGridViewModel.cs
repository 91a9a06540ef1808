/*
 * A generic grid view model that links a script-side grid view to the rest of the application.
 * Methods marked RamphastosCommand take column width, position, visibility, sort, selection,
 * double-click and custom-action input from the view, read values out of JSON objects or strings,
 * and re-raise them as .NET events. Selection lives in AllSelectedElementOids. A selection coming
 * from the view replaces that collection only when its contents differ, and then raises
 * SelectionChanged and EntitiesSelectionUpdateEvent, the latter carrying the matching entities
 * looked up in Options.data. Selections from other sources travel the other way, through
 * UpdateViewWithSelections, into the script view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Selratia.Domain.Events;
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Interfaces;
using Selratia.Ui.Selection;
using ObriLin.Core.Commands;
using ObriLin.Core.Notification;
using Newtonsoft.Json.Linq;
using Selratia.Domain.Tuples;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Abstractions.Factory;
using Selratia.Domain.Abstractions.Interfaces;
using Selratia.Domain.Attributes.Converter;
using Selratia.Domain.DbEntities.JobAggregate;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using Selratia.Domain.DbEntities.ColorantSetAggregate;
using Selratia.Domain.DbEntities.ColorQualityReportTemplateAggregate;
using Selratia.Domain.DbEntities.SampleAggregate;

namespace Selratia.Ui.Grid.ViewModels;

[SyncReduced(typeof(MasterStandard), typeof(SyncReduced.ISyncReducedAbstractSample))]
[SyncReduced(typeof(Standard), typeof(SyncReduced.ISyncReducedAbstractSample))]
[SyncReduced(typeof(AbstractSample), typeof(SyncReduced.ISyncReducedAbstractSample))]
[SyncReduced(typeof(Result), typeof(SyncReduced.ISyncReducedResult))]
[SyncReduced(typeof(ColorQuality), typeof(SyncReduced.ISyncReducedColorQuality))]
[SyncReduced(typeof(Ingredient), typeof(SyncReduced.ISyncReducedIngredient))]
[SyncReduced(typeof(ColorQualityReportTemplate), typeof(SyncReduced.ISyncReducedColorQualityReportTemplate))]
[SyncReduced(typeof(Domain.DbEntities.ColorantSetAggregate.ColorantSet), typeof(SyncReduced.ISyncReducedColorantSet))]
public class GenericGridViewModel<T> : BaseGridViewModel, IGridViewModel, IEntitiesSelectionModifier<T>, ISelectedEntitiesDisplayer<T>, IDataView, ISelectableDataView
    where T : INotifyPropertyChanged, IEntity<Guid>
{
    public delegate void CustomActionEventHandler(object sender, CustomActionEventHandlerArgs args);

    /// <summary>
    /// Read by the Options getter on every access and copied into AttributeConversionMetaData, so
    /// it should be set before Options is read.
    /// </summary>
    public IAttributeVisibilityProvider AttributeVisibilityProvider;


    /// <summary>
    /// Resolved through the service locator when the instance is created, not injected.
    /// </summary>
    private readonly IColibriLoggerSingleton logger = ServiceLocator.ObjectFactory.Create<IColibriLoggerSingleton>();

    public event SelectionChangedHandler SelectionChanged;

    public event DoubleClickEventHandler DoubleClick;
    public event ColumnWidthChangedEventHandler ColumnWidthChanged;
    public event ColumnPositionChangedEventHandler ColumnPositionChanged;
    public event ColumnVisibilityChangedEventHandler ColumnVisibilityChanged;
    public event ColumnSortSelectionChangedEventHandler ColumnSortColumnSelectionChanged;
    public event ColumnSortSelectionChangedEventHandler ProcessColorColumnSortColumnSelectionChanged;
    public event CustomActionEventHandler CustomAction;
    public event DoubleClickOpenLinkEventHandler DoubleClickOpenLink;


    [RamphastosCommand]
    public void ResetAllColumnsSizeCommand()
    {
        foreach (var columnDef in Options.columnDefs)
        {
            var name = columnDef.name;

            // "*" is sent as the width and an empty string as the grid width, once for each column
            // definition in Options.
            ColumnWidthChanged?.Invoke(this, new ColumnWidthChangedEventArgs(name, "*", ""));
        }
    }

    [RamphastosCommand]
    public void ResetAllColumnsSortCommand()
    {
        // An empty list tells listeners that no sort is active. The standard and process-color
        // sort events each get their own args instance.
        ColumnSortColumnSelectionChanged?.Invoke(this, new ColumnSortSelectionChangedEventArgs(new List<SortColumn>()));
        ProcessColorColumnSortColumnSelectionChanged?.Invoke(this, new ColumnSortSelectionChangedEventArgs(new List<SortColumn>()));
    }

    [RamphastosCommand]
    public void ResetAllColumnsPositionCommand()
    {
        // An empty position list is raised as the reset signal.
        ColumnPositionChanged?.Invoke(this, new ColumnPositionChangedEventArgs(new List<PositionColumn>()));
    }

    [RamphastosCommand]
    public void UpdateColumnWidthCommand(JObject o)
    {
        try
        {
            // A failure reading any property, or any exception from a handler, is logged at debug
            // level only, so malformed input is dropped silently.
            var columnName = RamphastosCommand.ReadProperty<string>(o, "name");
            var newColumnWidth = RamphastosCommand.ReadProperty<string>(o, "width");
            var gridWidth = RamphastosCommand.ReadProperty<string>(o, "gridWidth");
            ColumnWidthChanged?.Invoke(this, new ColumnWidthChangedEventArgs(columnName, newColumnWidth, gridWidth));
        }
        catch (Exception e)
        {
            logger.Debug("Something went wrong in UpdateColumnWidthCommand", e);
        }
    }

    [RamphastosCommand]
    public void UpdatePositionCommand(PositionColumn[] columns)
    {
        try
        {
            // Only exceptions thrown by handlers can be caught here; the array is passed on as
            // received.
            ColumnPositionChanged?.Invoke(this, new ColumnPositionChangedEventArgs(columns));
        }
        catch (Exception e)
        {
            logger.Debug("Something went wrong in UpdatePositionCommand", e);
        }
    }

    [RamphastosCommand]
    public void ColumnVisibilityChangedCommand(JObject o)
    {
        try
        {
            var columnName = RamphastosCommand.ReadProperty<string>(o, "name");
            // The "value" property carries the new visibility as a bool.
            var isVisible = RamphastosCommand.ReadProperty<bool>(o, "value");
            ColumnVisibilityChanged?.Invoke(this, new ColumnVisibilityChangedEventArgs(columnName, isVisible));
        }
        catch (Exception e)
        {
            logger.Debug("Something went wrong in ColumnVisibilityChangedCommand", e);
        }
    }

    [RamphastosCommand]
    public void UpdateSortCommand(SortColumn[]? columns)
    {
        // A null array is ignored, whereas an empty array is passed on and clears sorting, as in
        // ResetAllColumnsSortCommand.
        if (columns is null)
        {
            return;
        }

        try
        {
            ColumnSortColumnSelectionChanged?.Invoke(this, new ColumnSortSelectionChangedEventArgs(columns));
            ProcessColorColumnSortColumnSelectionChanged?.Invoke(this, new ColumnSortSelectionChangedEventArgs(columns));
        }
        catch (Exception e)
        {
            logger.Debug("Something went wrong in UpdateSortCommand", e);
        }
    }

    public GenericGridViewModel(GenericAbstractGridOptions<T> options) : base()
    {
        WatchPropertyChanges = false;
        this.options = options;
        Options = options;
        // Starting with an empty collection lets FirstSelectedElementOid return Guid.Empty and
        // lets SelectItems compare against a non-null collection.
        AllSelectedElementOids = new ImprovedObservableCollection<Guid>();
    }

    public GenericAbstractGridOptions<T> Options
    {
        get
        {
            // Every read of Options, including the internal ones in
            // TriggerEntitiesSelectionUpdateEvent and GetElement, copies this grid's provider into
            // the shared AttributeConversionMetaData slot.
            AttributeConversionMetaData.CurrentAttributeVisibilityProvider = AttributeVisibilityProvider;
            return options;
        }
        private set => SetValue(ref options, value);
    }

    private GenericAbstractGridOptions<T> options;

    public bool EnableSelectAllShortcut
    {
        get => enableSelectAllShortcut;
        set => SetValue(ref enableSelectAllShortcut, value);
    }
    private bool enableSelectAllShortcut;

    public string LinkCreatorExpression
    {
        get => linkCreatorExpression;
        set => SetValue(ref linkCreatorExpression, value);
    }
    private string linkCreatorExpression;

    public string LinkTarget
    {
        get => linkTarget;
        set => SetValue(ref linkTarget, value);
    }
    private string linkTarget;

    /// <summary>
    /// Returns Guid.Empty when nothing is selected; otherwise returns the first oid in collection
    /// order.
    /// </summary>
    public Guid FirstSelectedElementOid
    {
        get
        {
            if (AllSelectedElementOids == null || AllSelectedElementOids.Count == 0)
            {
                return Guid.Empty;
            }
            return AllSelectedElementOids[0];
        }
    }

    public ImprovedObservableCollection<Guid> AllSelectedElementOids
    {
        get => allSelectedElementOids;
        set => SetValue(ref allSelectedElementOids, value);
    }
    private ImprovedObservableCollection<Guid> allSelectedElementOids;

    [RamphastosCommand]
    public void UpdateAllSelectedElementsCommand(string x)
    {
        try
        {
            UpdateAllSelectedElements(x);
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, Domain.Constants.ColibriModule.ColibriModuleEnum.GridViewModel, nameof(UpdateAllSelectedElementsCommand));
        }
    }

    private void UpdateAllSelectedElements(string args)
    {
        // An empty argument means "nothing selected". Events fire only if something was selected
        // before, so repeated clears raise nothing.
        if (string.IsNullOrEmpty(args))
        {
            if (AllSelectedElementOids == null || AllSelectedElementOids.Count <= 0)
            {
                return;
            }
            // A new instance is assigned instead of calling Clear, so the change goes through the
            // property setter.
            AllSelectedElementOids = new ImprovedObservableCollection<Guid>();
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(AllSelectedElementOids));
            TriggerEntitiesSelectionUpdateEvent(AllSelectedElementOids);
            return;
        }

        // Trailing separators are trimmed before splitting, and entries that are not Guids are
        // skipped. For example, "a1…;junk;b2…;" yields two oids.
        string[] listOfValues = args.TrimEnd(';').Split(';');
        ImprovedObservableCollection<Guid> newAllSelectedElementOids = new ImprovedObservableCollection<Guid>();

        foreach (var v in listOfValues)
        {
            if (!Guid.TryParse(v, out Guid oid))
            {
                continue;
            }

            newAllSelectedElementOids.Add(oid);
        }

        SelectItems(newAllSelectedElementOids);
    }

    public void SelectItems(IReadOnlyCollection<Guid> oidsToSelect)
    {
        // The input is copied, so later changes to the caller's collection do not reach the
        // selection.
        var newAllSelectedElementOids = new ImprovedObservableCollection<Guid>(oidsToSelect);

        var areNewAndCurrentCollectionsSame = newAllSelectedElementOids.ContainsSameElements(AllSelectedElementOids);

        logger.DebugFormat("UpdateAllSelectedElementsCommand old-AllSelectedElementOids {0}, new-AllSelectedElementOids {1} same? {2}", AllSelectedElementOids.Count, newAllSelectedElementOids.Count, areNewAndCurrentCollectionsSame);

        // Only when ContainsSameElements reports a difference is the collection replaced and both
        // selection events raised; otherwise the call just logs.
        if (areNewAndCurrentCollectionsSame == false)
        {
            AllSelectedElementOids = newAllSelectedElementOids;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(AllSelectedElementOids));
            TriggerEntitiesSelectionUpdateEvent(AllSelectedElementOids);
            return;
        }
        logger.DebugFormat("UNCHANGED! UpdateAllSelectedElementsCommand old-AllSelectedElementOids {0}, new-AllSelectedElementOids {1} same? {2}", AllSelectedElementOids.ToString(), newAllSelectedElementOids.ToString(), true);
    }

    [RamphastosCommand]
    public void DoubleClickCommand(string x)
    {
        try
        {
            // Text that does not parse as a Guid is ignored without raising DoubleClick.
            if (!Guid.TryParse(x, out Guid oid))
            {
                return;
            }

            // The event carries the grid's entity type along with the oid.
            OnDoubleClick(new DoubleClickEventArgs(oid, typeof(T)));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, Domain.Constants.ColibriModule.ColibriModuleEnum.GridViewModel, nameof(DoubleClickCommand));
        }
    }

    [RamphastosCommand]
    public void DoubleClickOpenLinkExecuted(bool x)
    {
        try
        {
            // The bool from the view is passed through unchanged in the event args.
            OnDoubleClickOpenedLink(new DoubleClickOpenLinkEventArgs(x));
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, Domain.Constants.ColibriModule.ColibriModuleEnum.GridViewModel, nameof(DoubleClickOpenLinkExecuted));
        }
    }

    private void OnDoubleClick(DoubleClickEventArgs guid)
    {
        DoubleClick?.Invoke(this, guid);
    }

    private void OnDoubleClickOpenedLink(DoubleClickOpenLinkEventArgs args)
    {
        DoubleClickOpenLink?.Invoke(this, args);
    }

    internal void TriggerOptionsChanged()
    {
        try
        {
            // The property change is raised before the dynamic call, so it still goes out if the
            // script view model lacks NotifyOptionsDataChange or throws. Either failure is only
            // logged at debug level.
            OnPropertyChanged(nameof(Options));

            ((dynamic)JavaScriptViewModel).NotifyOptionsDataChange();
        }
        catch (Exception ex)
        {
            logger.Debug(ex);
        }
    }

    internal void TriggerColumnsDefinitionChanged()
    {
        try
        {
            // Unlike TriggerOptionsChanged, this raises only the property change and makes no call
            // into the script view.
            OnPropertyChanged(nameof(Options));
        }
        catch (Exception ex)
        {
            logger.Debug(ex);
        }
    }

    private void TriggerEntitiesSelectionUpdateEvent(IList<Guid> allSelectedOids)
    {
        // Each oid is looked up by a linear search of Options.data. Oids with no matching entity
        // are skipped, so the list can be shorter than the oid list.
        IList<T> selectionEntities = new List<T>(allSelectedOids.Count);
        foreach (var entityOid in allSelectedOids)
        {
            var entity = Options.data.FirstOrDefault(e => e.Oid == entityOid);
            if (entity is null)
            {
                continue;
            }

            selectionEntities.Add(entity);
        }

        // The third argument is always true from this method.
        EntitiesSelectionUpdateEvent?.Invoke(this, selectionEntities, true);
    }
    public event EntitiesSelectionUpdateEventHandler<T> EntitiesSelectionUpdateEvent;

    public void UpdateViewWithSelections(object source, IList<T> selectedEntities)
    {
        UpdateViewWithSelections(source, selectedEntities, false);
    }

    public void UpdateViewWithSelections(object source, IList<T> selectedEntities, bool autoScrollToSelection)
    {
        // Selections that this grid raised itself are not pushed back into it.
        if (this == source)
        {
            return;
        }

        IList<Guid> selectedOids = selectedEntities.Select(p => p.Oid).ToList();


        // The existing collection is cleared and refilled in place, unlike SelectItems, and
        // neither SelectionChanged nor EntitiesSelectionUpdateEvent is raised here.
        AllSelectedElementOids.Clear();
        if (0 < selectedOids.Count)
        {
            AllSelectedElementOids.AddRange(selectedOids);
        }


        try
        {
            ((dynamic)JavaScriptViewModel).SetRowSelectionFromOids(selectedOids, autoScrollToSelection);
        }
        catch (Exception e)
        {
            // The first oid is included in the log when there is one, to help trace which row
            // failed.
            if (0 < selectedOids.Count)
            {
                logger.ErrorFormat("UpdateViewWithSelections JavaScriptViewModel error: {0} firstSelected OID: {1}",
                e.Message, selectedOids[0]);
            }
            else
            {
                logger.ErrorFormat("UpdateViewWithSelections JavaScriptViewModel error: {0}",
                e.Message);
            }

            logger.LogException(e);
        }
    }

    public object GetElement(Guid oid)
    {
        // Returns null after logging an error when no entity has the oid.
        var element = Options.data.FirstOrDefault(sr => sr.Oid == oid);
        if (element == null)
        {
            logger.Error("Could not find element with Oid:" + oid + ".");
        }

        return element;
    }

    public void SetData(ImprovedObservableCollection<T> data)
    {
        // Replaces the data through the Options property without calling TriggerOptionsChanged, so
        // the script view is not notified here.
        Options.data = data;
    }

    public void AddData(T dataToAdd, int limit)
    {
        // A positive limit caps the row count by dropping the oldest row first. For example, with
        // limit 3 and 3 rows, row 0 is removed and the new row is appended, leaving 3. If the
        // count already exceeds the limit, nothing is removed. A limit of zero or less means no
        // cap. This method uses the field, so the visibility provider is not re-set.
        if (0 < limit && limit == options.data.Count)
        {
            options.data.RemoveAt(0);
        }

        options.data.Add(dataToAdd);

        // Both the property change and the script notification follow every add.
        TriggerOptionsChanged();
    }

    public void SetOptions(GridOptions<T> newGridOptions)
    {
        // Goes through the private setter, so any property-change notification from SetValue
        // applies; the script view is not called.
        Options = newGridOptions;
    }

    [RamphastosCommand]
    public void CustomActionCommand(object o)
    {
        try
        {
            logger.DebugFormat("CustomActionCommand: '{0}'", o);
            // A missing or unparsable Oid leaves oid as Guid.Empty, and a missing ActionName
            // becomes an empty string, so the event is still raised.
            Guid.TryParse(RamphastosCommand.ReadProperty<string>(o, "Oid") ?? "", out var oid);
            var actionName = RamphastosCommand.ReadProperty<string>(o, "ActionName") ?? "";
            // Value is read as a plain object and passed on as is.
            var jToken = RamphastosCommand.ReadProperty<object>(o, "Value");

            OnCustomAction(new CustomActionEventHandlerArgs() { Oid = oid, ActionName = actionName, Value = jToken });
        }
        catch (Exception e)
        {
            ShowErrorAndLogDetails(logger, e, Domain.Constants.ColibriModule.ColibriModuleEnum.GridViewModel, nameof(CustomActionCommand));
        }
    }

    public void OnCustomAction(CustomActionEventHandlerArgs customActionEventHandlerArgs)
    {
        CustomAction?.Invoke(this, customActionEventHandlerArgs);
    }

}

/// <summary>
/// Payload for CustomAction, filled from the Oid, ActionName and Value properties of the command
/// object.
/// </summary>
public class CustomActionEventHandlerArgs : EventArgs
{
    public Guid Oid { get; set; }
    public string ActionName { get; set; }
    public object Value { get; set; }
}
