/*
 * Grid widget view model that turns measurement and target tuples into grid rows, builds the
 * grid's columns from the attribute selection settings, and keeps the selection in step between
 * the grid, the shared data context and other selection displayers. Initialize needs both
 * DataSource and Context. It subscribes to their events, loads the column settings (defaults when
 * none are given), then calls the abstract Update, which rebuilds content through the protected
 * Update overloads, and finally builds the grid. The entities list, CollectionAttributeContext,
 * Options and visibleAttributes are replaced on every rebuild. Column width and position changes
 * in the grid are written back into the selected column items, which is what GetSettings returns.
 */
#nullable disable
using System;
using System.Collections.Generic;
using Selratia.Domain.Attributes;
using Selratia.Domain.Attributes.AttributeImplementation.Parameters;
using Selratia.Domain.Constants;
using Selratia.Domain.Constants.Attributes;
using Selratia.Domain.DataContext;
using Selratia.Domain.DataContext.WidgetDataSource;
using Selratia.Domain.DbEntities.ColorQualityAggregate.JobVisibility;
using Selratia.Domain.DbEntities.ColorQualityAggregate.WidgetSettings;
using Selratia.Domain.Extensions;
using Selratia.Domain.Interfaces.Biz.AppState;
using Selratia.Domain.Interfaces.Domain;
using Selratia.Domain.Interfaces.Services;
using Selratia.Domain.Notification;
using Selratia.Framework.DependencyInjection;
using Selratia.Framework.Interfaces;
using Selratia.Spectrometer.Abstractions.Constants;
using Selratia.Ui.Grid.uiGrid;
using Selratia.Ui.Grid.ViewModels;
using Selratia.Ui.Widgets.AttributeSelection.ViewModels;
using Selratia.Ui.Widgets.Common.ViewModels;
using Selratia.Ui.Selection;
using System.Linq;
using Selratia.Domain.Events;
using ObriLin.Core.Commands;
using Selratia.Domain.Interfaces.Ui.Widgets.Settings;
using Selratia.Ui.Widgets.AttributeSelection;
using Selratia.Domain.DataContext.DataSource.Interface;
using Selratia.Domain.Attributes.AttributeContextImplementation;
using Selratia.Auth.Abstractions;
using Selratia.Framework.Collections;
using Selratia.Ui.Grid;
using Selratia.Domain.Abstractions.Interfaces;

namespace Selratia.Ui.Widgets.GridChart.ViewModels;

public abstract partial class AbstractGridChartViewModel<TAttributeContext, TDataSource> :
    DataContextWidgetViewModel<System.Guid, TDataSource>,
    IEntitiesSelectionModifier<IEntityWithNotifyingOid>,
    ISelectedEntitiesDisplayer<IEntityWithNotifyingOid>,
    IAttributeVisibilityProvider
    where TAttributeContext : AttributeContext
    where TDataSource :
    System.ComponentModel.INotifyPropertyChanged,
    IHasSelectedJobSequenceChangedEvent,
    IHasJobSettings,
    IHasJobConditions,
    IHasConditionNameAndOidListAndDefaultConditionOid,
    IHasIsTemplate,
    IHasJobVisibilitySettings,
    IHasJobType,
    IHasCustomPropertyContainer
{
    /// <summary>
    /// Measurement rows of the last rebuild only, in insertion order; grid selections are mapped
    /// back to entities through this list, so target rows can never be reported as selected
    /// entities.
    /// </summary>
    private readonly List<IEntityWithAttributeContext> entities = [];
    protected readonly IColibriLoggerSingleton Logger;
    private readonly IObjectFactory objectFactory;
    private readonly IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider;
    /// <summary>
    /// Set by BuildColumnInformation in UpdateFromGridSettings and null until the first grid build;
    /// GetVisibleAttributes and the attribute materialisation loop both read it.
    /// </summary>
    private IList<IVisibleAttributeDefinition> visibleAttributes;
    /// <summary>
    /// Created anew by each Initialize and released in Dispose; it holds the
    /// ConditionSelectionEnabled change handler on the data source.
    /// </summary>
    private PropertyChangedHandlerManager propertyChangedHandlerManager;
    /// <summary>
    /// Recreated on every grid rebuild over the current
    /// CollectionAttributeContext.ContextCollection, so it never refers to rows of an earlier
    /// rebuild.
    /// </summary>
    protected GridOptions<AttributeContext> Options;
    private GenericGridViewModel<AttributeContext> attributeGridViewModel;
    private AttributeSelectionViewModel attributeSelectionViewModel;

    /// <summary>
    /// A collection context is created here already, so CollectionAttributeContext is never null,
    /// even before the first Update or when Initialize returns early.
    /// </summary>
    protected AbstractGridChartViewModel(
        IColibriLoggerSingleton log,
        AttributeSelectionViewModel newAttributeSelectionViewModel,
        IObjectFactory objectFactory,
        IColibriClaimsPrincipalProvider colibriClaimsPrincipalProvider)
    {
        Logger = log;
        this.objectFactory = objectFactory;
        this.colibriClaimsPrincipalProvider = colibriClaimsPrincipalProvider;
        ResetCollectionAttributeContext();
        AttributeSelectionViewModel = newAttributeSelectionViewModel;
        WatchPropertyChanges = false;
    }

    /// <summary>
    /// Returns without subscribing to anything when DataSource or Context is missing; the grid is
    /// then never built and AttributeGridViewModel stays null.
    /// </summary>
    public override void Initialize(IWidgetSettingsModel widgetSettings)
    {
        if (DataSource == null)
        {
            Logger.Debug($"No data source.");
            return;
        }

        if (Context == null)
        {
            Logger.Debug($"No context.");
            return;
        }

        DataSource.SelectedSequenceChanged += DataSourceOnSequenceChanged;
        Context.SelectionChanged += SelectionChanged;

        // Any missing link in the template visibility chain yields an empty set, so nothing is
        // hidden.
        var jobHiddenAttributes = DataSource.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityAttributeSettings?.HiddenAttributes ?? new HashSet<Guid>();

        var hiddenAttributeTypes = jobHiddenAttributes.Select(AttributeType.GetAttributeType).ToList();

        // Null settings or settings of another type fall back to defaults with the default
        // condition selected; First throws when no job condition has DefaultConditionOid.
        if (widgetSettings is not GridChartSettingsModel gridChartSettingsModel)
        {
            gridChartSettingsModel = new GridChartSettingsModel();
            gridChartSettingsModel.InitializeDefaults();

            Logger.Debug($"Set default condition as selected condition.");
            var defaultCondition = DataSource.JobConditions.First(i => i.Oid == DataSource.DefaultConditionOid);
            gridChartSettingsModel.SetCondition(defaultCondition);
        }

        var currentlySelectedColumns = gridChartSettingsModel.AttributeSelectionSettings.GetCurrentlySelectedColumns();

        var currentSequenceIds = currentlySelectedColumns.Select(c => c.Position).ToArray();
        // Duplicate positions are renumbered 0..n-1 in position order, and OrderBy is stable, so
        // ties keep list order; e.g. positions 0,2,2,5 become 0,1,2,3. Distinct positions with
        // gaps are left as they are.
        if (new HashSet<int>(currentSequenceIds).Count != currentSequenceIds.Length)
        {
            var index = 0;
            foreach (var attributeSelectionColumnItem in currentlySelectedColumns.OrderBy(c => c.Position))
            {
                attributeSelectionColumnItem.Position = index;
                index++;
            }
        }

        // The specular geometry comes from the first condition only when it is an IFactsCondition
        // with a geometry; otherwise Wildcard is passed.
        AttributeSelectionViewModel.LoadSettingsAndInitialize(
            gridChartSettingsModel,
            hiddenAttributeTypes,
            DataSource.ConditionSelectionEnabled,
            DataSource.JobType,
            DataSource.CustomPropertyTypeContainer,
            DataSource.Settings?.TemplateData?.JobVisibilitySettings?.ShowAllUiParts ?? false,
            DataSource.Settings?.TemplateData?.JobVisibilitySettings?.JobVisibilityAttributeSettings?.AttributeSelection ?? false,
            DataSource.Settings?.JobAttributeSettings,
            DataSource.VisibilitySettings,
            DataSource.IsTemplate,
            (DataSource.ConditionNameAndOidList?.FirstOrDefault() as IFactsCondition is { } firstFactsCondition
                ? firstFactsCondition.GetSpecularGeometryType()
                : null) ?? SpecularGeometryType.Wildcard,
            DataSource.ConditionNameAndOidList,
            DataSource.DefaultConditionOid);

        // From here on, later changes of ConditionSelectionEnabled on the data source toggle the
        // condition selection display.
        InitializePropertyChangedHandlerManager();

        Update();

        // Builds the grid from the loaded settings, so a grid exists after Initialize even if
        // Update added no rows.
        UpdateFromGridSettings(DataSource.JobType);

        // Selections reported by the grid and mapped to entities also set Context.SelectedItem
        // through this handler.
        EntitiesSelectionUpdateEvent += OnEntitiesSelectionUpdateEvent;
    }

    private void ConditionSelectionEnabledChanged()
    {
        AttributeSelectionViewModel.DisplayConditionSelectionViewModel = DataSource.ConditionSelectionEnabled;
    }

    private void InitializePropertyChangedHandlerManager()
    {
        // Releases any earlier manager first, so a second Initialize does not leave two handlers
        // on the data source.
        DisposePropertyChangedHandlerManager();

        propertyChangedHandlerManager = new();

        propertyChangedHandlerManager.AddPropertyChangedHandler(DataSource, nameof(DataSource.ConditionSelectionEnabled), ConditionSelectionEnabledChanged);
    }

    private void DisposePropertyChangedHandlerManager()
    {
        propertyChangedHandlerManager?.Dispose();
        propertyChangedHandlerManager = null;
    }

    protected abstract void Update();

    /// <summary>
    /// Every sequence change causes a full rebuild; the event arguments are not read.
    /// </summary>
    private void DataSourceOnSequenceChanged(SelectedJobSequenceChangedEventArgs sequenceChangedEventArgs)
    {
        Update();
    }

    /// <summary>
    /// Resolves each oid through the delegate in input order and drops null results; empty input
    /// gives an empty list, never null.
    /// </summary>
    protected List<TElement> GetGridElements<TElement>(IEnumerable<System.Guid> elementOids, Func<System.Guid, TElement> getElementDelegate)
        where TElement : class
    {
        var elements = new List<TElement>();
        foreach (var elementOid in elementOids)
        {
            var gridElement = getElementDelegate.Invoke(elementOid);
            if (gridElement != null)
            {
                elements.Add(gridElement);
            }
        }

        return elements;
    }

    /// <summary>
    /// The null checks match the early returns in Initialize, so disposing an uninitialised widget
    /// unsubscribes only what was subscribed.
    /// </summary>
    public override void Dispose()
    {
        if (DataSource != null)
        {
            DataSource.SelectedSequenceChanged -= DataSourceOnSequenceChanged;
        }

        if (Context != null)
        {
            Context.SelectionChanged -= SelectionChanged;
        }

        // The grid exists only after UpdateFromGridSettings has run.
        if (AttributeGridViewModel != null)
        {
            AttributeGridViewModel.EntitiesSelectionUpdateEvent -= AttributeGridViewModelOnEntitiesSelectionUpdateEvent;
            AttributeGridViewModel.ColumnWidthChanged -= OnColumnWidthChangedEvent;
            AttributeGridViewModel.ColumnPositionChanged -= OnColumnPositionChangedHandler;
        }
        AttributeSelectionViewModel.Dispose();
        DisposePropertyChangedHandlerManager();
    }

    /// <summary>
    /// Only the first newly selected entity sets Context.SelectedItem. An empty list, an entity
    /// that is not an EntityWithAttributeContext, or a context without IHasOidForSelectedEntity
    /// sets Guid.Empty; removeOldSelection is ignored.
    /// </summary>
    private void OnEntitiesSelectionUpdateEvent(
        object sender,
        IList<IEntityWithNotifyingOid> newlySelected,
        bool removeOldSelection)
    {
        var firstSelected = (newlySelected.FirstOrDefault() as EntityWithAttributeContext)?.AttributeContext as IHasOidForSelectedEntity;
        
        Context.SelectedItem = firstSelected?.GetSelectionOid() ?? Guid.Empty;
    }

    /// <summary>
    /// Replaced, not cleared, by ResetCollectionAttributeContext, so holders of the previous
    /// instance keep the old rows.
    /// </summary>
    protected CollectionAttributeContext CollectionAttributeContext { get; private set; }

    public GenericGridViewModel<AttributeContext> AttributeGridViewModel
    {
        get => attributeGridViewModel;
        private set => SetValue(ref attributeGridViewModel, value);
    }

    public AttributeSelectionViewModel AttributeSelectionViewModel
    {
        get => attributeSelectionViewModel;
        set => SetValue(ref attributeSelectionViewModel, value);
    }

    [RamphastosCommand]
    public void OnSwapCommand(bool settingsOpened)
    {
        // Rebuilds only when called with false; a call with true does nothing.
        Swap(settingsOpened);
    }

    /// <summary>
    /// Clears all rows, adds each tuple's rows in list order, then rebuilds the grid once; an empty
    /// list gives an empty grid with the current columns.
    /// </summary>
    protected void Update(IList<MeasurementsTargetTuple> measurementsTargetTuples)
    {
        ResetCollectionAttributeContext();
        entities.Clear();

        foreach (var measurementsTargetTuple in measurementsTargetTuples)
        {
            UpdateInternal(measurementsTargetTuple);
        }

        UpdateFromGridSettings(DataSource.JobType);
    }

    /// <summary>
    /// Same as the list overload for a single tuple.
    /// </summary>
    protected void Update(MeasurementsTargetTuple measurementsTargetTuple)
    {
        ResetCollectionAttributeContext();
        entities.Clear();
        UpdateInternal(measurementsTargetTuple);

        UpdateFromGridSettings(DataSource.JobType);
    }

    /// <summary>
    /// Adds the rows of one tuple to the collection context. With ShowTarget the target contexts
    /// are rows of their own and come before the measurements, so the highlighted first row is the
    /// target; otherwise the target values are shown as columns through the linked target context.
    /// Only the measurement rows are kept as entities for the selection mapping.
    /// </summary>
    private void UpdateInternal(MeasurementsTargetTuple measurementsTargetTuple)
    {
        if (AttributeSelectionViewModel.AttributeSelectionSettings.ShowTarget)
        {
            foreach (var targetAttributeContext in measurementsTargetTuple.TargetAttributeContexts)
            {
                CollectionAttributeContext.AddContext(targetAttributeContext);
            }
        }

        foreach (var entityWithAttributeContext in measurementsTargetTuple.EntitiesWithAttributeContexts)
        {
            entities.Add(entityWithAttributeContext);
            // The explicit cast throws InvalidCastException if an entity's context is not an
            // AttributeContext.
            CollectionAttributeContext.AddContext((AttributeContext)entityWithAttributeContext.AttributeContext);
        }
    }

    public event EntitiesSelectionUpdateEventHandler<IEntityWithNotifyingOid> EntitiesSelectionUpdateEvent;

    /// <summary>
    /// Matches grid rows to entities by comparing the row context Oid with the entity Oid. Rows
    /// without a matching entity, such as target rows, are dropped, and the result follows the
    /// order of the entities list, not the selection order.
    /// </summary>
    private void AttributeGridViewModelOnEntitiesSelectionUpdateEvent(
        object sender,
        IList<AttributeContext> newlySelected,
        bool removeOldSelection)
    {
        var newSelectionOids = new HashSet<Guid>(newlySelected.Select(ac => ac.Oid));

        var selectedEntities = new List<IEntityWithNotifyingOid>();

        foreach (var entityWithAttributeContext in entities)
        {
            if (newSelectionOids.Contains(entityWithAttributeContext.Oid))
            {
                Logger.DebugFormat("AttributeGridViewModelOnEntitiesSelectionUpdateEvent found Oid {0}", entityWithAttributeContext.Oid);
                selectedEntities.Add(entityWithAttributeContext);
            }
        }

        EntitiesSelectionUpdateEvent?.Invoke(sender, selectedEntities, removeOldSelection);
    }

    public void UpdateViewWithSelections(
        object source,
        IList<IEntityWithNotifyingOid> selectedEntities)
    {
        // Entities without an attribute context or selection oid contribute Guid.Empty to this
        // list.
        var selectedAttributeContextOids = new List<Guid>();

        selectedAttributeContextOids.AddRange(selectedEntities.Select
        (p => ((p as IEntityWithAttributeContext)?.AttributeContext as IHasOidForSelectedEntity)?.GetSelectionOid() ?? Guid.Empty).ToList());

        var selectedAttributeContexts = new List<AttributeContext>();

        Logger.InfoFormat("UpdateViewWithSelections selectedEntity Guids {0}", string.Join(", ", selectedAttributeContextOids));

        // Needs a built grid; the loop keeps grid rows whose selection oid was requested, in grid
        // order, so the grid only receives rows it actually contains.
        foreach (var attributeContext in AttributeGridViewModel.Options.data)
        {
            // ensure that the items we are going to update the selection for are actually in the grid... possibly a rounding error (showing a different selected index)
            // or something else that causes a selection of an entity that isn't displayed in the grid... so be on the save side...
            var selectionOid = (attributeContext as IHasOidForSelectedEntity)?.GetSelectionOid() ?? Guid.Empty;
            if (!selectedAttributeContextOids.Contains(selectionOid))
            {
                Logger.DebugFormat("Could not find selected oid '{0}' in the list!", selectionOid);
            }
            else
            {
                selectedAttributeContexts.Add(attributeContext);
            }
        }

        AttributeGridViewModel.UpdateViewWithSelections(source, selectedAttributeContexts, true);
    }

    /// <summary>
    /// Skips elements the grid already has selected, so a selection the grid itself sent out
    /// through the context does not come back and reset the grid.
    /// </summary>
    private void SelectionChanged(DataContextSelectionChangedEventArgs<Guid> args)
    {
        if (AttributeGridViewModel.AllSelectedElementOids.Contains(args.SelectedElement))
        {
            Logger.DebugFormat("We already know that ({0}) is selected.", args.SelectedElement);
            return;
        }

        var newSelection = new List<IEntityWithNotifyingOid>();
        // Every entity whose selection oid equals the context selection is selected, so one
        // context element may select several rows.
        newSelection.AddRange(entities.Where(e => ((e.AttributeContext as IHasOidForSelectedEntity)?.GetSelectionOid() ?? Guid.Empty) == args.SelectedElement));
        UpdateViewWithSelections(args.Sender, newSelection);
    }

    /// <summary>
    /// Detaches the old grid's handlers before a new grid replaces it, so events from the discarded
    /// grid no longer reach this widget.
    /// </summary>
    protected virtual void UpdateFromGridSettings(JobType jobType)
    {
        if (AttributeGridViewModel != null)
        {
            AttributeGridViewModel.EntitiesSelectionUpdateEvent -= AttributeGridViewModelOnEntitiesSelectionUpdateEvent;
            AttributeGridViewModel.ColumnWidthChanged -= OnColumnWidthChangedEvent;
            AttributeGridViewModel.ColumnPositionChanged -= OnColumnPositionChangedHandler;
        }

        var attributeParameterSet = GetAttributeParameterSet();

        // Produces both the grid columns and the visible attribute list from the selected columns,
        // taking into account the parameter set, the job type and the current user's claims.
        AttributeSelectionViewModel.AttributeSelectionSettings.BuildColumnInformation(
            typeof(TAttributeContext),
            attributeParameterSet,
            jobType,
            colibriClaimsPrincipalProvider.ClaimsPrincipal,
            out var columns,
            out visibleAttributes);

        // The collection context receives the same list that the grid later asks about through
        // GetVisibleAttributes.
        CollectionAttributeContext.VisibleAttributes = visibleAttributes;

        // The grid works directly on the collection context's row list.
        Options = new GridOptions<AttributeContext>(columns, CollectionAttributeContext.ContextCollection)
        {
            enableGridMenu = true,
            gridMenuShowHideColumns = false,
            enableExpandable = false,
            flatEntityAccess = true,
            fastWatch = true,
            excessRows = 30,
            enableColumnResizing = true,
            enableRowHeaderSelection = false,
            enableRowSelection = true,
            modifierKeysToMultiSelect = true,
            noUnselect = false,
            enableColumnMoving = true,
            rowTemplate = "ramphastos/File/Colibri.Ui/Colibri.Ui/Grid/template/rightClickRowTemplate.html",
            highlightFirstRow = AttributeSelectionViewModel.AttributeSelectionSettings.ShowTarget,
            enableScrollbars = AbstractGridOptionsBase.ScrollConstants.WhenNeeded
        };

        // This will add any property via lazy evaluation to all CollectionAttributeContexts
        foreach (var attributeContext in CollectionAttributeContext.ContextCollection)
        {
            // Definitions with an AttributeContextType describe target values shown as columns, so
            // their attribute is created on the row's linked TAttributeContext; a row without one
            // throws InvalidOperationException and stops the rebuild.
            foreach (var visibleAttributeDefinition in visibleAttributes)
            {
                if (visibleAttributeDefinition.AttributeContextType != null)
                {
                    var linkedTargetContext = attributeContext.GetLinkedContext<TAttributeContext>();

                    if (linkedTargetContext == null)
                    {
                        throw new InvalidOperationException();
                    }

                    AddToContext(visibleAttributeDefinition, linkedTargetContext);
                }
                else
                {
                    AddToContext(visibleAttributeDefinition, attributeContext);
                }
            }
        }

        // The grid asks this widget, through GetVisibleAttributes, which attributes of each row to
        // show.
        AttributeGridViewModel = new(Options)
        {
            AttributeVisibilityProvider = this
        };
        // Handlers are attached only after the grid is fully built.
        AttributeGridViewModel.EntitiesSelectionUpdateEvent += AttributeGridViewModelOnEntitiesSelectionUpdateEvent;
        AttributeGridViewModel.ColumnWidthChanged += OnColumnWidthChangedEvent;
        AttributeGridViewModel.ColumnPositionChanged += OnColumnPositionChangedHandler;
    }
    
    /// <summary>
    /// Built-in definitions create the attribute if it is missing; custom definitions are looked up
    /// by name and the result is discarded; any other definition type throws.
    /// </summary>
    private static void AddToContext(
        IVisibleAttributeDefinition visibleAttributeDefinition,
        AttributeContext linkedTargetContext)
    {
        switch (visibleAttributeDefinition)
        {
            case BuiltInVisibleAttributeDefinition builtInVisibleAttributeDefinition:
                linkedTargetContext.GetOrCreateAttribute(builtInVisibleAttributeDefinition.AttributeType);
                return;
            case CustomVisibleAttributeDefinition customVisibleAttributeDefinition:
                linkedTargetContext.GetAttributeByName(customVisibleAttributeDefinition.AttributeName);
                return;
            default:
                throw new Exception($"Unknown type for visible attribute: '{visibleAttributeDefinition.GetType()}'.");
        }
    }

    /// <summary>
    /// For each selected column whose type is an AttributeType, takes the job configuration for
    /// that type, falling back to its parameter parent type, and keys the parameters by attribute
    /// oid. Columns without a configuration are left out; two columns with the same oid make Add
    /// throw.
    /// </summary>
    private Dictionary<System.Guid, IAttributeParameters> GetAttributeParameterSet()
    {
        var attributeParameterSet = new Dictionary<System.Guid, IAttributeParameters>();
        foreach (var attributeSelectionColumnItem in AttributeSelectionViewModel.AttributeSelectionSettings.GetCurrentlySelectedColumns())
        {
            var attributeType = attributeSelectionColumnItem.GetAttributeType() as AttributeType;
            if (attributeType != null)
            {
                var attributeConfiguration = DataSource?.Settings?.JobAttributeSettings?.GetConfiguration(attributeType);

                if (attributeConfiguration == null && attributeType.ParameterParentAttributeType != null)
                {
                    attributeConfiguration = DataSource?.Settings?.JobAttributeSettings?.GetConfiguration(attributeType.ParameterParentAttributeType);
                }

                if (attributeConfiguration != null)
                {
                    attributeParameterSet.Add(attributeType.AttributeOid, attributeConfiguration.Parameters);
                }
            }
        }

        return attributeParameterSet;
    }

    private void OnColumnWidthChangedEvent(object sender, ColumnWidthChangedEventArgs eventArgs)
    {
        // Events without a column name or width are ignored.
        if (string.IsNullOrEmpty(eventArgs.ColumnDefinitonName) || string.IsNullOrEmpty(eventArgs.Width)) return;

        var attributeSelectionColumnItem =
            GetCorrespondingAttributeSelectionColumnItem(eventArgs.ColumnDefinitonName);

        if (attributeSelectionColumnItem == null)
        {
            Logger.ErrorFormat("cannot find AttributeSelectionColumnItem for {0} ", eventArgs.ColumnDefinitonName);
            return;
        }

        string width;
        // "*" is stored as is; any other width is converted to a ratio of the grid width, and
        // nothing is stored when the conversion fails.
        if (eventArgs.Width == "*")
        {
            width = "*";
        }
        else
        {
            if (UiGridConversionService.GetColumnWidthRatio(
                eventArgs.Width, eventArgs.Gridwidth, out var newColumnWidth))
            {
                width = BaseGridViewModel.GetColumnSettingsWidthString(newColumnWidth);
            }
            else
            {
                return;
            }
        }

        // A dotted column name is a target column, so its width goes to TargetColumnWidth instead
        // of ColumnWidth.
        if (IsATargetElement(eventArgs.ColumnDefinitonName))
        {
            attributeSelectionColumnItem.TargetColumnWidth = width;
        }
        else
        {
            attributeSelectionColumnItem.ColumnWidth = width;
        }
    }

    private void OnColumnPositionChangedHandler(object sender, ColumnPositionChangedEventArgs eventArgs)
    {
        if (eventArgs.NameAndPositions == null)
        {
            Logger.Error("eventArgs.NameAndPositions is null");
            return;
        }

        // An empty list resets every measurement and target position to zero and rebuilds the
        // grid.
        if (!eventArgs.NameAndPositions.Any())
        {
            // No visible column definitions are sent to rebuild (meaning: update all attribute columns to zero)
            // No visible column definitions are transferred from the grid anymore, instead a notification is issued once: (TA 3075)
            foreach (var attributeSelectionColumnItem in AttributeSelectionViewModel.AttributeSelectionSettings.GetCurrentlySelectedColumns())
            {
                attributeSelectionColumnItem.TargetColumnPosition = 0;
                attributeSelectionColumnItem.Position = 0;
            }
            Update();
            return;
        }

        // Positions are applied in list order; the first name that cannot be resolved stops the
        // loop, and the entries already applied stay.
        foreach (var nameAndPosition in eventArgs.NameAndPositions)
        {
            var selectedColumn =
                GetCorrespondingAttributeSelectionColumnItem(nameAndPosition.name);
            if (selectedColumn == null)
            {
                Logger.ErrorFormat("cannot find AttributeSelectionColumnItem for {0} ", nameAndPosition.name);
                return;
            }

            // Measurement or Target Attribute to Measurement or Target Attribute?
            if (IsATargetElement(nameAndPosition.name))
            {
                selectedColumn.TargetColumnPosition = nameAndPosition.position;
            }
            else
            {
                selectedColumn.Position = nameAndPosition.position;
            }
        }
    }

    /// <summary>
    /// Any dot in a column name marks a target column.
    /// </summary>
    private static bool IsATargetElement(string columnDefinitionName) => columnDefinitionName.Contains(".");

    private IAttributeSelectionColumnItem GetCorrespondingAttributeSelectionColumnItem(
        string columnDefinitionName)
    {
        // Only the text after the last dot identifies the attribute, e.g. "a.b.c" is looked up as
        // "c".
        if (IsATargetElement(columnDefinitionName))
        {
            columnDefinitionName = columnDefinitionName.Split('.').Last();
        }

        // Built-in attribute types are tried first; a name that is not one is then matched as a
        // custom property, created here with "-" as its second argument, by attribute id.
        var type = AttributeType.TryGetFromName(columnDefinitionName);

        if (type != null)
        {
            return AttributeSelectionViewModel.AttributeSelectionSettings.GetCurrentlySelectedColumns().FirstOrDefault(i =>
            {
                return i.GetAttributeType().GetAttributeId() == type.GetAttributeId();
            });
        }

        var customPropertyAttributeType = new CustomPropertyAttributeType(columnDefinitionName, "-");

        var attributeSelectionColumnCustomPropertyItem = AttributeSelectionViewModel.AttributeSelectionSettings.GetCurrentlySelectedColumns().FirstOrDefault(i =>
        {
            return i.GetAttributeType().GetAttributeId() == customPropertyAttributeType.GetAttributeId();
        });

        if (attributeSelectionColumnCustomPropertyItem != null)
        {
            return attributeSelectionColumnCustomPropertyItem;
        }

        Logger.ErrorFormat("cannot find AttributeType from name {0} ", columnDefinitionName);
        return null;
    }

    /// <summary>
    /// Each rebuild takes a fresh instance from the object factory instead of clearing the old one.
    /// </summary>
    private void ResetCollectionAttributeContext()
    {
        CollectionAttributeContext = objectFactory.Create<CollectionAttributeContext>();
    }

    public override IWidgetSettingsModel GetSettings()
    {
        // The returned settings include the widths and positions written back by the grid event
        // handlers.
        return AttributeSelectionViewModel.GetSettings();
    }

    private void Swap(bool settingsOpened)
    {
        if (settingsOpened) return;

        Update();
    }

    public IList<IAttributeCore> GetVisibleAttributes(AttributeContext attributeContext)
    {
        // Filters the row's attributes with the list from the last grid build.
        return attributeContext.GetVisibleAttributes(visibleAttributes);
    }
}
