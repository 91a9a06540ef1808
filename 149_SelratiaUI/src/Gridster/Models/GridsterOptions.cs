/*
 * Holds grid layout options in five option classes. GridsterOptions carries the grid, item and
 * empty-cell settings, with Draggable, Resizable and PushDirections hanging off it and Handles
 * hanging off Resizable. Every property is a get/set pair whose setter passes a ref to its backing
 * field to SetValue, so any change handling lives there rather than in these setters. Defaults
 * come from field initializers. The nested option objects are not created here, so a fresh
 * GridsterOptions has null draggable, resizable and pushDirections until a caller assigns them.
 * Every callback is a parameterless Action that starts null.
 */
using System;
using Selratia.Domain.DbEntities.ColorQualityAggregate;
using ObriLin.Core.Notification;

namespace Selratia.Ui.Gridster.Models;

/// <summary>
/// Property names stay lowercase-first as they stand. The setters here check nothing themselves, so
/// null can reach any int? property, and nothing keeps a minimum at or below its maximum.
/// </summary>
public class GridsterOptions : NotifyingObject
{
    /// <summary>
    /// Fields without initializers start at the type default: false for every bool, and null for
    /// each Action and for the Draggable, Resizable and PushDirections references.
    /// </summary>
    private bool privateKeepFixedHeightInMobile;
    private bool privateKeepFixedWidthInMobile;
    private Action privateInitCallback;
    private Action privateDestroyCallback;
    private Action privateItemChangeCallback;
    private Action privateItemResizeCallback;
    private Action privateItemInitCallback;
    private Action privateItemRemovedCallback;
    private bool privateEnableEmptyCellClick;
    private bool privateEnableEmptyCellContextMenu;
    private bool privateEnableEmptyCellDrop;
    private bool privateEnableEmptyCellDrag;
    private Action privateEmptyCellClickCallback;
    private Action privateEmptyCellContextMenuCallback;
    private Action privateEmptyCellDropCallback;
    private Action privateEmptyCellDragCallback;
    private Draggable privateDraggable;
    private Resizable privateResizable;
    private bool privatePushItems;
    private bool privateDisablePushOnDrag;
    private bool privateDisablePushOnResize;
    private PushDirections privatePushDirections;
    private bool privatePushResizeItems;
    private bool privateDisableWindowResize;
    private bool privateDisableWarnings;
    private bool privateScrollToNewItems;

    /// <summary>
    /// Defaults to the Id of GridsterGridType.Default(), evaluated once per instance when the field
    /// initializer runs.
    /// </summary>
    public string gridType
    {
        get => privateGridType;
        set => this.SetValue(ref privateGridType, value);
    }

    private string privateGridType = GridsterGridType.Default().Id;

    /// <summary>
    /// The width and height defaults are both 250, and null is accepted through the int? type.
    /// </summary>
    public int? fixedColWidth
    {
        get => privateFixedColWidth;
        set => this.SetValue(ref privateFixedColWidth, value);
    }

    private int? privateFixedColWidth = 250;

    public int? fixedRowHeight
    {
        get => privateFixedRowHeight;
        set => this.SetValue(ref privateFixedRowHeight, value);
    }

    private int? privateFixedRowHeight = 250;

    /// <summary>
    /// Both mobile fixed-size flags start false through their uninitialized fields.
    /// </summary>
    public bool keepFixedHeightInMobile
    {
        get => privateKeepFixedHeightInMobile;
        set => this.SetValue(ref privateKeepFixedHeightInMobile, value);
    }

    public bool keepFixedWidthInMobile
    {
        get => privateKeepFixedWidthInMobile;
        set => this.SetValue(ref privateKeepFixedWidthInMobile, value);
    }

    public string compactType
    {
        get => privateCompactType;
        set => this.SetValue(ref privateCompactType, value);
    }

    /// <summary>
    /// A free-form string defaulting to "none"; nothing here limits it to a set of values.
    /// </summary>
    private string privateCompactType = "none";

    public int? mobileBreakpoint
    {
        get => privateMobileBreakpoint;
        set => this.SetValue(ref privateMobileBreakpoint, value);
    }

    /// <summary>
    /// Defaults to 640. Like every int? here, it may be set to null with no fallback in this type.
    /// </summary>
    private int? privateMobileBreakpoint = 640;

    /// <summary>
    /// The grid size defaults span 1 to 100 for both columns and rows, so the defaults alone
    /// satisfy min ≤ max.
    /// </summary>
    public int? minCols
    {
        get => privateMinCols;
        set => this.SetValue(ref privateMinCols, value);
    }

    private int? privateMinCols = 1;

    public int? maxCols
    {
        get => privateMaxCols;
        set => this.SetValue(ref privateMaxCols, value);
    }

    private int? privateMaxCols = 100;

    public int? minRows
    {
        get => privateMinRows;
        set => this.SetValue(ref privateMinRows, value);
    }

    private int? privateMinRows = 1;

    public int? maxRows
    {
        get => privateMaxRows;
        set => this.SetValue(ref privateMaxRows, value);
    }

    private int? privateMaxRows = 100;

    /// <summary>
    /// New items default to 1 × 1, which fits within the 1 to 50 item size bounds set below.
    /// </summary>
    public int? defaultItemCols
    {
        get => privateDefaultItemCols;
        set => this.SetValue(ref privateDefaultItemCols, value);
    }

    private int? privateDefaultItemCols = 1;

    public int? defaultItemRows
    {
        get => privateDefaultItemRows;
        set => this.SetValue(ref privateDefaultItemRows, value);
    }

    private int? privateDefaultItemRows = 1;

    /// <summary>
    /// Item size defaults cap at 50 columns and 50 rows, half of the 100 grid maximum.
    /// </summary>
    public int? maxItemCols
    {
        get => privateMaxItemCols;
        set => this.SetValue(ref privateMaxItemCols, value);
    }

    private int? privateMaxItemCols = 50;

    public int? maxItemRows
    {
        get => privateMaxItemRows;
        set => this.SetValue(ref privateMaxItemRows, value);
    }

    private int? privateMaxItemRows = 50;

    public int? minItemCols
    {
        get => privateMinItemCols;
        set => this.SetValue(ref privateMinItemCols, value);
    }

    private int? privateMinItemCols = 1;

    public int? minItemRows
    {
        get => privateMinItemRows;
        set => this.SetValue(ref privateMinItemRows, value);
    }

    private int? privateMinItemRows = 1;

    /// <summary>
    /// The maxItemArea default of 2500 equals 50 × 50, the product of the default maxItemCols and
    /// maxItemRows. The minItemArea default of 1 likewise equals 1 × 1 from the minimum item sizes.
    /// </summary>
    public int? minItemArea
    {
        get => privateMinItemArea;
        set => this.SetValue(ref privateMinItemArea, value);
    }

    private int? privateMinItemArea = 1;

    public int? maxItemArea
    {
        get => privateMaxItemArea;
        set => this.SetValue(ref privateMaxItemArea, value);
    }

    private int? privateMaxItemArea = 2500;

    public int? margin
    {
        get => privateMargin;
        set => this.SetValue(ref privateMargin, value);
    }

    private int? privateMargin = 10;

    public bool outerMargin
    {
        get => privateOuterMargin;
        set => this.SetValue(ref privateOuterMargin, value);
    }

    private bool privateOuterMargin = true;

    /// <summary>
    /// The scroll defaults are 10 for sensitivity and 20 for speed.
    /// </summary>
    public int? scrollSensitivity
    {
        get => privateScrollSensitivity;
        set => this.SetValue(ref privateScrollSensitivity, value);
    }

    private int? privateScrollSensitivity = 10;

    public int? scrollSpeed
    {
        get => privateScrollSpeed;
        set => this.SetValue(ref privateScrollSpeed, value);
    }

    private int? privateScrollSpeed = 20;

    /// <summary>
    /// Each callback is a parameterless Action, so no item or event data reaches a handler through
    /// this type. All start null, so invoking one that is unassigned throws NullReferenceException.
    /// </summary>
    public Action initCallback
    {
        get => privateInitCallback;
        set => this.SetValue(ref privateInitCallback, value);
    }

    public Action destroyCallback
    {
        get => privateDestroyCallback;
        set => this.SetValue(ref privateDestroyCallback, value);
    }

    public Action itemChangeCallback
    {
        get => privateItemChangeCallback;
        set => this.SetValue(ref privateItemChangeCallback, value);
    }

    public Action itemResizeCallback
    {
        get => privateItemResizeCallback;
        set => this.SetValue(ref privateItemResizeCallback, value);
    }

    public Action itemInitCallback
    {
        get => privateItemInitCallback;
        set => this.SetValue(ref privateItemInitCallback, value);
    }

    public Action itemRemovedCallback
    {
        get => privateItemRemovedCallback;
        set => this.SetValue(ref privateItemRemovedCallback, value);
    }

    /// <summary>
    /// The four empty-cell flags start false. Each has a matching callback among the four that
    /// follow, and those are also null by default.
    /// </summary>
    public bool enableEmptyCellClick
    {
        get => privateEnableEmptyCellClick;
        set => this.SetValue(ref privateEnableEmptyCellClick, value);
    }

    public bool enableEmptyCellContextMenu
    {
        get => privateEnableEmptyCellContextMenu;
        set => this.SetValue(ref privateEnableEmptyCellContextMenu, value);
    }

    public bool enableEmptyCellDrop
    {
        get => privateEnableEmptyCellDrop;
        set => this.SetValue(ref privateEnableEmptyCellDrop, value);
    }

    public bool enableEmptyCellDrag
    {
        get => privateEnableEmptyCellDrag;
        set => this.SetValue(ref privateEnableEmptyCellDrag, value);
    }

    public Action emptyCellClickCallback
    {
        get => privateEmptyCellClickCallback;
        set => this.SetValue(ref privateEmptyCellClickCallback, value);
    }

    public Action emptyCellContextMenuCallback
    {
        get => privateEmptyCellContextMenuCallback;
        set => this.SetValue(ref privateEmptyCellContextMenuCallback, value);
    }

    public Action emptyCellDropCallback
    {
        get => privateEmptyCellDropCallback;
        set => this.SetValue(ref privateEmptyCellDropCallback, value);
    }

    public Action emptyCellDragCallback
    {
        get => privateEmptyCellDragCallback;
        set => this.SetValue(ref privateEmptyCellDragCallback, value);
    }

    /// <summary>
    /// The empty-cell drag limits default to 50 × 50, the same as maxItemCols and maxItemRows.
    /// </summary>
    public int? emptyCellDragMaxCols
    {
        get => privateEmptyCellDragMaxCols;
        set => this.SetValue(ref privateEmptyCellDragMaxCols, value);
    }

    private int? privateEmptyCellDragMaxCols = 50;

    public int? emptyCellDragMaxRows
    {
        get => privateEmptyCellDragMaxRows;
        set => this.SetValue(ref privateEmptyCellDragMaxRows, value);
    }

    private int? privateEmptyCellDragMaxRows = 50;

    /// <summary>
    /// Starts null. Assigning a new Draggable replaces the whole object through SetValue, while
    /// changing a property on an existing one goes through that object's own setter instead.
    /// </summary>
    public Draggable draggable
    {
        get => privateDraggable;
        set => this.SetValue(ref privateDraggable, value);
    }

    public Resizable resizable
    {
        get => privateResizable;
        set => this.SetValue(ref privateResizable, value);
    }

    /// <summary>
    /// swap defaults to true, while pushItems and the push-disabling flags below start false.
    /// </summary>
    public bool swap
    {
        get => privateSwap;
        set => this.SetValue(ref privateSwap, value);
    }

    private bool privateSwap = true;

    public bool pushItems
    {
        get => privatePushItems;
        set => this.SetValue(ref privatePushItems, value);
    }

    public bool disablePushOnDrag
    {
        get => privateDisablePushOnDrag;
        set => this.SetValue(ref privateDisablePushOnDrag, value);
    }

    public bool disablePushOnResize
    {
        get => privateDisablePushOnResize;
        set => this.SetValue(ref privateDisablePushOnResize, value);
    }

    /// <summary>
    /// Starts null even though PushDirections itself defaults all four directions to true; those
    /// defaults apply only once an instance is assigned.
    /// </summary>
    public PushDirections pushDirections
    {
        get => privatePushDirections;
        set => this.SetValue(ref privatePushDirections, value);
    }

    public bool pushResizeItems
    {
        get => privatePushResizeItems;
        set => this.SetValue(ref privatePushResizeItems, value);
    }

    /// <summary>
    /// A free-form string defaulting to "onDrag&amp;Resize"; the ampersand is part of the literal
    /// value, not an operator.
    /// </summary>
    public string displayGrid
    {
        get => privateDisplayGrid;
        set => this.SetValue(ref privateDisplayGrid, value);
    }

    private string privateDisplayGrid = "onDrag&Resize";

    public bool disableWindowResize
    {
        get => privateDisableWindowResize;
        set => this.SetValue(ref privateDisableWindowResize, value);
    }

    public bool disableWarnings
    {
        get => privateDisableWarnings;
        set => this.SetValue(ref privateDisableWarnings, value);
    }

    public bool scrollToNewItems
    {
        get => privateScrollToNewItems;
        set => this.SetValue(ref privateScrollToNewItems, value);
    }
}

/// <summary>
/// Drag settings: delayStart defaults to 0, enabled and ignoreContent to false, and the two
/// class-name strings to fixed literals. stop and start are Actions that start null.
/// </summary>
public class Draggable : NotifyingObject
{
    public int? delayStart
    {
        get => privateDelayStart;
        set => this.SetValue(ref privateDelayStart, value);
    }

    private int? privateDelayStart = 0;
    /// <summary>
    /// No initializer, so enabled starts false on a new Draggable.
    /// </summary>
    private bool privateEnabled;

    public bool enabled
    {
        get => privateEnabled;
        set => this.SetValue(ref privateEnabled, value);
    }

    public string ignoreContentClass
    {
        get => privateIgnoreContentClass;
        set => this.SetValue(ref privateIgnoreContentClass, value);
    }

    private string privateIgnoreContentClass = "gridster-item-content";
    private bool privateIgnoreContent;

    public bool ignoreContent
    {
        get => privateIgnoreContent;
        set => this.SetValue(ref privateIgnoreContent, value);
    }

    public string dragHandleClass
    {
        get => privateDragHandleClass;
        set => this.SetValue(ref privateDragHandleClass, value);
    }

    private string privateDragHandleClass = "drag-handler";
    private Action privateStop;
    private Action privateStart;

    public Action stop
    {
        get => privateStop;
        set => this.SetValue(ref privateStop, value);
    }

    public Action start
    {
        get => privateStart;
        set => this.SetValue(ref privateStart, value);
    }
}

/// <summary>
/// Mirrors Draggable's delayStart, enabled, stop and start members and adds a Handles reference.
/// </summary>
public class Resizable : NotifyingObject
{
    public int? delayStart
    {
        get => privateDelayStart;
        set => this.SetValue(ref privateDelayStart, value);
    }

    /// <summary>
    /// delayStart starts at 0 here too, matching Draggable's default.
    /// </summary>
    private int? privateDelayStart = 0;
    private bool privateEnabled;

    public bool enabled
    {
        get => privateEnabled;
        set => this.SetValue(ref privateEnabled, value);
    }

    /// <summary>
    /// No initializer, so handles is null on a new Resizable even though Handles defaults every
    /// flag to true.
    /// </summary>
    private Handles privateHandles;

    public Handles handles
    {
        get => privateHandles;
        set => this.SetValue(ref privateHandles, value);
    }

    private Action privateStop;
    private Action privateStart;

    public Action stop
    {
        get => privateStop;
        set => this.SetValue(ref privateStop, value);
    }

    public Action start
    {
        get => privateStart;
        set => this.SetValue(ref privateStart, value);
    }
}

/// <summary>
/// Eight bool properties, all defaulting to true, each stored in its own private field and set
/// through SetValue.
/// </summary>
public class Handles : NotifyingObject
{
    public bool s
    {
        get => privateS;
        set => this.SetValue(ref privateS, value);
    }

    private bool privateS = true;

    public bool e
    {
        get => privateE;
        set => this.SetValue(ref privateE, value);
    }

    private bool privateE = true;

    public bool n
    {
        get => privateN;
        set => this.SetValue(ref privateN, value);
    }

    private bool privateN = true;

    public bool w
    {
        get => privateW;
        set => this.SetValue(ref privateW, value);
    }

    private bool privateW = true;

    public bool se
    {
        get => privateSe;
        set => this.SetValue(ref privateSe, value);
    }

    private bool privateSe = true;

    public bool ne
    {
        get => privateNe;
        set => this.SetValue(ref privateNe, value);
    }

    private bool privateNe = true;

    public bool sw
    {
        get => privateSw;
        set => this.SetValue(ref privateSw, value);
    }

    private bool privateSw = true;

    public bool nw
    {
        get => privateNw;
        set => this.SetValue(ref privateNw, value);
    }

    private bool privateNw = true;
}

/// <summary>
/// Four bool properties, north, east, south and west, each defaulting to true, so a new instance
/// has all four set.
/// </summary>
public class PushDirections : NotifyingObject
{
    public bool north
    {
        get => privateNorth;
        set => this.SetValue(ref privateNorth, value);
    }

    private bool privateNorth = true;

    public bool east
    {
        get => privateEast;
        set => this.SetValue(ref privateEast, value);
    }

    private bool privateEast = true;

    public bool south
    {
        get => privateSouth;
        set => this.SetValue(ref privateSouth, value);
    }

    private bool privateSouth = true;

    public bool west
    {
        get => privateWest;
        set => this.SetValue(ref privateWest, value);
    }

    private bool privateWest = true;
}
