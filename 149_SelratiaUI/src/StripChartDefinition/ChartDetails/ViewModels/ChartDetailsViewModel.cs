/*
 * View model for a grid of chart items. It tracks one selected cell and reports each change
 * through SelectionChanged. While the layout is unlocked, it lets the view reorder items within a
 * row or column. Adding and removing rows or columns, and all grouping work, are handed to
 * delegates the owner passes to Initialize. A new grid arrives through UpdateChart, which recounts
 * rows, columns and targets, rebuilds the row labels and reselects a cell. While grouping mode is
 * on, a click toggles an item's group membership instead of moving the selection.
 */
using Selratia.Domain.Interfaces.Services;
using Selratia.Framework.Architecture;
using Selratia.Ui.StripChartDefinition.ChartDetails.Interfaces;
using System;
using System.Collections.Generic;
using Selratia.Localization.Abstractions;
using Selratia.Ui.StripChartDefinition.ChartDetails.Services;
using ObriLin.Core;
using ObriLin.Core.Commands;

namespace Selratia.Ui.StripChartDefinition.ChartDetails.ViewModels;

public class ChartDetailsViewModel : ColibriViewModel
{
    /// <summary>
    /// Marks "nothing selected" in SelectedColumnIndex and SelectedRowIndex. It is also what they
    /// become when a selection is reported with null indices.
    /// </summary>
    private const int UndefinedIndex = -1;

    private readonly INumberToLetterConverter numberToLetterConverter;

    /// <summary>
    /// Dimension 0 is rows and dimension 1 is columns, so a cell is read as itemModels[row,
    /// column].
    /// </summary>
    private IChartItemModel[,] itemModels;
    private int numberOfColumns;
    private int numberOfRows;
    private int numberOfTargets;

    private int selectedColumnIndex;
    private int selectedRowIndex;
    /// <summary>
    /// The exact item reference last reported as selected. SelectItem compares against it, so it
    /// can notice a different item that now sits in the same cell.
    /// </summary>
    private IChartItemModel selectedCharItemModel;
    private bool layoutLocked;

    private List<string> rowLabels;

    /// <summary>
    /// Called with the currently selected item before a validated selection change. Returning false
    /// keeps the current selection.
    /// </summary>
    private Func<IChartItemModel, bool> canSelectAnotherCharItemModel;
    private Action<int> addColumnAction;
    private Action<int> addRowAction;
    private Action<int> removeColumnAction;
    private Action<int> removeRowAction;

    private bool groupsCannotBeModified;
    private bool isGroupingModeOn;
    private Func<bool> prepareToEnterGroupingModeFunc;
    private Action cancelGroupingModeAction;
    private Func<bool> isSelectedCharItemInAGroupFunc;
    private Func<bool> groupElementsFunc;
    private Func<bool> ungroupElementsFunc;

    /// <summary>
    /// Receives a null item and null indices when the grid is empty or has been reset.
    /// </summary>
    public event SelectionChangesEventHandler SelectionChanged;
    public delegate void SelectionChangesEventHandler(IChartItemModel selectedItem, int? columnIndex, int? rowIndex);

    public ChartDetailsViewModel(INumberToLetterConverter numberToLetterConverter)
    {
        this.numberToLetterConverter = numberToLetterConverter;
        WatchPropertyChanges = false;
    }

    /// <summary>
    /// Only the selection veto delegate is null-checked here. Each command that uses one of the
    /// other delegates does nothing when that delegate is null.
    /// </summary>
    public void Initialize(IChartItemModel[,] newItemModels, Func<IChartItemModel, bool> canSelectAnotherCharItemModelFunc,
        Func<bool> prepareToEnterGroupingMode, Action cancelGroupingMode, Func<bool> aGroupElementsFunc, Func<bool> isSelectedCharItemInAGroupPredicate,
        Func<bool> anUngroupElementsFunc, Action<int> addColumn, Action<int> addRow, Action<int> removeColumn, Action<int> removeRow,
        bool groupsCannotBeModifiedFlag)
    {
        Check.NullCheck(canSelectAnotherCharItemModelFunc, nameof(canSelectAnotherCharItemModelFunc), nameof(Initialize));

        // Clearing the selection first means the first SelectItem inside UpdateChart skips the
        // veto, since the veto only runs while a valid cell is selected.
        SelectedColumnIndex = UndefinedIndex;
        SelectedRowIndex = UndefinedIndex;
        canSelectAnotherCharItemModel = canSelectAnotherCharItemModelFunc;
        LayoutLocked = true;
        IsGroupingModeOn = false;
        prepareToEnterGroupingModeFunc = prepareToEnterGroupingMode;
        cancelGroupingModeAction = cancelGroupingMode;
        isSelectedCharItemInAGroupFunc = isSelectedCharItemInAGroupPredicate;
        groupElementsFunc = aGroupElementsFunc;
        ungroupElementsFunc = anUngroupElementsFunc;

        addColumnAction = addColumn;
        addRowAction = addRow;
        removeColumnAction = removeColumn;
        removeRowAction = removeRow;
        GroupsCannotBeModified = groupsCannotBeModifiedFlag;
        // ActionNotPossibleToolTip is computed from GroupsCannotBeModified, so its change has to
        // be raised by hand.
        OnPropertyChanged(nameof(ActionNotPossibleToolTip));
        UpdateChart(newItemModels, UndefinedIndex, UndefinedIndex, true);
    }

    public IChartItemModel[,] ItemModels
    {
        get => itemModels;
        private set => SetValue(ref itemModels, value);
    }

    public int NumberOfColumns
    {
        get => numberOfColumns;
        private set => SetValue(ref numberOfColumns, value);
    }

    public int NumberOfRows
    {
        get => numberOfRows;
        private set => SetValue(ref numberOfRows, value);
    }

    public int NumberOfTargets
    {
        get => numberOfTargets;
        private set => SetValue(ref numberOfTargets, value);
    }

    public int SelectedColumnIndex
    {
        get => selectedColumnIndex;
        private set => SetValue(ref selectedColumnIndex, value);
    }

    public int SelectedRowIndex
    {
        get => selectedRowIndex;
        private set => SetValue(ref selectedRowIndex, value);
    }

    public bool LayoutLocked
    {
        get => layoutLocked;
        private set => SetValue(ref layoutLocked, value);
    }

    public List<string> RowLabels
    {
        get => rowLabels;
        private set => SetValue(ref rowLabels, value);
    }

    /// <summary>
    /// Builds one label per row by converting the zero-based row index, so a grid with 3 rows gets
    /// 3 labels, for indices 0, 1 and 2.
    /// </summary>
    private void CreateRowLabels()
    {
        List<string> rowLabelList = [];

        for (int i = 0; i < NumberOfRows; i++)
        {
            rowLabelList.Add(numberToLetterConverter.Convert(i));
        }

        RowLabels = rowLabelList;
    }

    /// <summary>
    /// A null grid, or a grid with zero rows or zero columns, falls through to Reset. Passing
    /// lockLayout as false leaves the current lock state unchanged. Grouping mode is always
    /// switched off. The new selection is validated, so the veto sees the item that now sits at the
    /// previously selected indices in the new grid.
    /// </summary>
    public void UpdateChart(IChartItemModel[,] newItemModels, int newSelectedColumnIndex, int newSelectedRowIndex, bool lockLayout)
    {
        if (null == newItemModels || 1 > newItemModels.GetLength(0) || 1 > newItemModels.GetLength(1))
        {
            Reset();
            return;
        }

        if (lockLayout)
        {
            LayoutLocked = true;
        }
        IsGroupingModeOn = false;
        NumberOfRows = newItemModels.GetLength(0);
        NumberOfColumns = newItemModels.GetLength(1);
        // For example, 4 rows by 6 columns gives 24 targets.
        NumberOfTargets = NumberOfColumns * NumberOfRows;
        ItemModels = newItemModels;
        CreateRowLabels();
        SelectItem(newSelectedColumnIndex, newSelectedRowIndex, true);
    }

    /// <summary>
    /// ItemModels is null by the time SelectItem runs, so the call takes its empty branch. It
    /// clears the selection and raises SelectionChanged with null arguments.
    /// </summary>
    public void Reset()
    {
        LayoutLocked = true;
        IsGroupingModeOn = false;
        SelectedColumnIndex = UndefinedIndex;
        SelectedRowIndex = UndefinedIndex;
        NumberOfColumns = 0;
        NumberOfRows = 0;
        NumberOfTargets = 0;
        ItemModels = null;
        RowLabels = null;
        selectedCharItemModel = null;
        SelectItem(0, 0, false);
    }

    /// <summary>
    /// In grouping mode a click toggles group membership and the selection does not move.
    /// </summary>
    [RamphastosCommand]
    public void SelectItemCommand(int columnIndex, int rowIndex)
    {
        if (isGroupingModeOn)
        {
            SelectItemInGroupingMode(columnIndex, rowIndex);
            return;
        }

        SelectItem(columnIndex, rowIndex, true);
    }

    /// <summary>
    /// Indices outside the grid fall back to cell (0, 0). For example, column 9 on a 6-column grid
    /// selects the top-left item.
    /// </summary>
    private void SelectItem(int columnIndex, int rowIndex, bool validate)
    {
        if (null != ItemModels && 0 < numberOfColumns && 0 < numberOfRows)
        {
            int newColumnIndex = 0;
            int newRowIndex = 0;
            if (numberOfColumns > columnIndex && columnIndex >= 0 && numberOfRows > rowIndex && rowIndex >= 0)
            {
                newColumnIndex = columnIndex;
                newRowIndex = rowIndex;
            }

            // Reselecting the same patch in the current cell raises no event.
            if (newColumnIndex == SelectedColumnIndex && newRowIndex == selectedRowIndex &&
                ReferenceEquals(ItemModels[newRowIndex, newColumnIndex], selectedCharItemModel))
            {
                return;
            }

            // The veto is consulted only when validate is true and the current selection is a
            // valid cell. Shift commands pass false, so the selection follows the moved item
            // without asking.
            if (validate && SelectedColumnIndex >= 0 && SelectedColumnIndex < numberOfColumns && SelectedRowIndex >= 0 &&
                SelectedRowIndex < numberOfRows && false == canSelectAnotherCharItemModel(ItemModels[SelectedRowIndex, SelectedColumnIndex]))
            {
                return;
            }

            selectedCharItemModel = ItemModels[newRowIndex, newColumnIndex];
            SelectItem(newColumnIndex, newRowIndex, selectedCharItemModel);
            return;
        }

        selectedCharItemModel = null;
        SelectItem(null, null, null);
    }

    /// <summary>
    /// Stores the indices, using UndefinedIndex for null, and notifies listeners. IsInAGroup
    /// depends on the selection, so it is refreshed too.
    /// </summary>
    private void SelectItem(int? columnIndex, int? rowIndex, IChartItemModel chartItemModel)
    {
        SelectedColumnIndex = columnIndex ?? UndefinedIndex;
        SelectedRowIndex = rowIndex ?? UndefinedIndex;
        SelectionChanged?.Invoke(chartItemModel, columnIndex, rowIndex);
        OnPropertyChanged(nameof(IsInAGroup));
    }

    /// <summary>
    /// Raises a change for ItemModels without replacing the array. It is used after items inside
    /// the existing grid have been changed in place.
    /// </summary>
    public void UpdateItemModels()
    {
        OnPropertyChanged(nameof(ItemModels));
    }

    /// <summary>
    /// Ignored while the layout is locked, or when source and destination are the same. The
    /// selection then moves to the item's new column. The array is mutated in place, so the change
    /// notification is raised explicitly.
    /// </summary>
    [RamphastosCommand]
    public void ShiftItemModelsHorizontally(int rowIndex, int columnSourceIndex, int columnDestinationIndex)
    {
        if (LayoutLocked || columnSourceIndex == columnDestinationIndex)
        {
            return;
        }

        ItemModelsShifter.ShiftItemModelsHorizontally(ItemModels, rowIndex, columnSourceIndex, columnDestinationIndex);
        SelectItem(columnDestinationIndex, rowIndex, false);
        OnPropertyChanged(nameof(ItemModels));
    }

    /// <summary>
    /// Works the same way as the horizontal shift: the selection moves to the destination row of
    /// the given column.
    /// </summary>
    [RamphastosCommand]
    public void ShiftItemModelsVertically(int columnIndex, int rowSourceIndex, int rowDestinationIndex)
    {
        if (LayoutLocked || rowSourceIndex == rowDestinationIndex)
        {
            return;
        }

        ItemModelsShifter.ShiftItemModelsVertically(ItemModels, columnIndex, rowSourceIndex, rowDestinationIndex);
        SelectItem(columnIndex, rowDestinationIndex, false);
        OnPropertyChanged(nameof(ItemModels));
    }

    /// <summary>
    /// This command and the other three add and remove commands are ignored while the layout is
    /// locked. Otherwise the index is passed unchanged to the owner's delegate.
    /// </summary>
    [RamphastosCommand]
    public void AddColumn(int index)
    {
        if (LayoutLocked)
        {
            return;
        }
        addColumnAction?.Invoke(index);
    }

    [RamphastosCommand]
    public void AddRow(int index)
    {
        if (LayoutLocked)
        {
            return;
        }
        addRowAction?.Invoke(index);
    }

    [RamphastosCommand]
    public void RemoveColumn(int index)
    {
        if (LayoutLocked)
        {
            return;
        }
        removeColumnAction?.Invoke(index);
    }

    [RamphastosCommand]
    public void RemoveRow(int index)
    {
        if (LayoutLocked)
        {
            return;
        }
        removeRowAction?.Invoke(index);
    }

    [RamphastosCommand]
    public void UnlockLayout()
    {
        LayoutLocked = false;
    }

    [RamphastosCommand]
    public void LockLayout()
    {
        LayoutLocked = true;
    }

    /// <summary>
    /// Empty when groups can be modified, so the view has no tooltip to show.
    /// </summary>
    public string ActionNotPossibleToolTip
    {
        get { return GroupsCannotBeModified ? LiteralsResx.ActionIsNotPossibleBecauseJobHasMeasurements : string.Empty; }
    }

    public bool GroupsCannotBeModified
    {
        get => groupsCannotBeModified;
        private set => SetValue(ref groupsCannotBeModified, value);
    }

    public bool IsGroupingModeOn
    {
        get => isGroupingModeOn;
        private set => SetValue(ref isGroupingModeOn, value);
    }

    /// <summary>
    /// Evaluated on every read through the owner's predicate. It is false when no predicate was
    /// supplied.
    /// </summary>
    public bool IsInAGroup
    {
        get => isSelectedCharItemInAGroupFunc?.Invoke() ?? false;
    }

    /// <summary>
    /// Grouping mode is entered only when the preparation delegate exists and reports success.
    /// </summary>
    [RamphastosCommand]
    public void StartGroupingMode()
    {
        if (null == prepareToEnterGroupingModeFunc)
        {
            return;
        }
        bool successfulPrep = prepareToEnterGroupingModeFunc();
        if (!successfulPrep)
        {
            return;
        }
        IsGroupingModeOn = true;
    }

    /// <summary>
    /// Grouping mode stays on when grouping fails, so the chosen members can still be adjusted or
    /// the mode cancelled.
    /// </summary>
    [RamphastosCommand]
    public void Group()
    {
        if (!isGroupingModeOn)
        {
            return;
        }
        if (null == groupElementsFunc)
        {
            return;
        }
        if (!groupElementsFunc())
        {
            return;
        }
        IsGroupingModeOn = false;
        OnPropertyChanged(nameof(IsInAGroup));
    }

    /// <summary>
    /// The owner's cancel action runs before the mode is switched off. It does nothing when
    /// grouping mode is not on.
    /// </summary>
    [RamphastosCommand]
    public void CancelGroupMode()
    {
        if (!isGroupingModeOn)
        {
            return;
        }
        cancelGroupingModeAction?.Invoke();
        IsGroupingModeOn = false;
        OnPropertyChanged(nameof(IsInAGroup));
    }

    /// <summary>
    /// Ignores clicks outside the grid, on the currently selected cell, and on items that cannot
    /// join a group. Any other click flips the item's IsMemberOfSelectedGroup flag.
    /// </summary>
    private void SelectItemInGroupingMode(int columnIndex, int rowIndex)
    {
        if (UndefinedIndex == columnIndex || UndefinedIndex == rowIndex)
        {
            return;
        }
        if (numberOfColumns <= columnIndex || columnIndex < 0 || numberOfRows <= rowIndex || rowIndex < 0)
        {
            return;
        }

        if (selectedColumnIndex == columnIndex && selectedRowIndex == rowIndex)
        {
            return;
        }

        IChartItemModel itemModelToChange = ItemModels[rowIndex, columnIndex];
        if(!itemModelToChange.CanBeAssociatedToGroup)
        {
            return;
        }

        itemModelToChange.IsMemberOfSelectedGroup = !itemModelToChange.IsMemberOfSelectedGroup;
        UpdateItemModels();
    }

    /// <summary>
    /// Runs whether or not grouping mode is on. IsInAGroup is refreshed only when the delegate
    /// reports success.
    /// </summary>
    [RamphastosCommand]
    public void Ungroup()
    {
        if (null == ungroupElementsFunc)
        {
            return;
        }
        if (!ungroupElementsFunc())
        {
            return;
        }
        OnPropertyChanged(nameof(IsInAGroup));
    }
}
