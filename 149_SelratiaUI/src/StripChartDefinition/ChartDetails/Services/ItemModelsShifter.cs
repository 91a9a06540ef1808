/*
 * Reorders chart items inside one column or one row of a grid indexed [row, column], working in
 * place. The item at the source index is lifted out, and every item between source and destination
 * moves one step toward the freed slot. The lifted item is then placed at the destination. Each
 * item that moves gets SetCoordinates(column, row), so its own coordinates match its new cell; the
 * argument order there is column first.
 */
using System;
using Selratia.Framework.Architecture;
using Selratia.Ui.StripChartDefinition.ChartDetails.Interfaces;

namespace Selratia.Ui.StripChartDefinition.ChartDetails.Services;

public static class ItemModelsShifter
{
    /// <summary>
    /// Worked example in column 0 holding A, B, C, D. Source 1 to destination 3 gives A, C, D, B;
    /// source 3 to destination 1 gives A, D, B, C. When source equals destination, neither loop
    /// runs and the item is written back to its own cell.
    /// </summary>
    public static void ShiftItemModelsVertically(IChartItemModel[,] itemModels, int columnIndex, int rowSourceIndex, int rowDestinationIndex)
    {
        Check.ArgumentNullCheck(itemModels, nameof(itemModels), nameof(ShiftItemModelsVertically));

        if (columnIndex < 0 || columnIndex > itemModels.GetLength(1))
        {
            throw new ArgumentOutOfRangeException(nameof(columnIndex));
        }

        if (rowSourceIndex < 0 || rowSourceIndex > itemModels.GetLength(0))
        {
            throw new ArgumentOutOfRangeException(nameof(rowSourceIndex));
        }

        if (rowDestinationIndex < 0 || rowDestinationIndex > itemModels.GetLength(0))
        {
            throw new ArgumentOutOfRangeException(nameof(rowDestinationIndex));
        }

        // The moved item is saved before the loop overwrites its cell.
        IChartItemModel movedItemModel = itemModels[rowSourceIndex, columnIndex];
        // Every cell the loop passes must hold an item, because SetCoordinates is called on each
        // one.
        if (rowSourceIndex < rowDestinationIndex)
        {
            for (int row = rowSourceIndex; row < rowDestinationIndex; row++)
            {
                itemModels[row, columnIndex] = itemModels[row + 1, columnIndex];
                itemModels[row, columnIndex].SetCoordinates(columnIndex, row);
            }
        }
        else
        {
            for (int row = rowSourceIndex; row > rowDestinationIndex; row--)
            {
                itemModels[row, columnIndex] = itemModels[row - 1, columnIndex];
                itemModels[row, columnIndex].SetCoordinates(columnIndex, row);
            }
        }

        // The destination cell was vacated by the loop, or is the source cell itself when the
        // indices are equal.
        itemModels[rowDestinationIndex, columnIndex] = movedItemModel;
        itemModels[rowDestinationIndex, columnIndex].SetCoordinates(columnIndex, rowDestinationIndex);
    }

    /// <summary>
    /// Mirrors ShiftItemModelsVertically along a row. For example, in row 0 holding A, B, C, moving
    /// column 0 to column 2 gives B, C, A.
    /// </summary>
    public static void ShiftItemModelsHorizontally(IChartItemModel[,] itemModels, int rowIndex, int columnSourceIndex, int columnDestinationIndex)
    {
        Check.ArgumentNullCheck(itemModels, nameof(itemModels), nameof(ShiftItemModelsHorizontally));

        if (rowIndex < 0 || rowIndex > itemModels.GetLength(0))
        {
            throw new ArgumentOutOfRangeException(nameof(rowIndex));
        }

        if (columnSourceIndex < 0 || columnSourceIndex > itemModels.GetLength(1))
        {
            throw new ArgumentOutOfRangeException(nameof(columnSourceIndex));
        }

        if (columnDestinationIndex < 0 || columnDestinationIndex > itemModels.GetLength(1))
        {
            throw new ArgumentOutOfRangeException(nameof(columnDestinationIndex));
        }

        IChartItemModel movedItemModel = itemModels[rowIndex, columnSourceIndex];
        if (columnSourceIndex < columnDestinationIndex)
        {
            for (int column = columnSourceIndex; column < columnDestinationIndex; column++)
            {
                itemModels[rowIndex, column] = itemModels[rowIndex, column + 1];
                itemModels[rowIndex, column].SetCoordinates(column, rowIndex);
            }
        }
        else
        {
            for (int column = columnSourceIndex; column > columnDestinationIndex; column--)
            {
                itemModels[rowIndex, column] = itemModels[rowIndex, column - 1];
                itemModels[rowIndex, column].SetCoordinates(column, rowIndex);
            }
        }

        itemModels[rowIndex, columnDestinationIndex] = movedItemModel;
        itemModels[rowIndex, columnDestinationIndex].SetCoordinates(columnDestinationIndex, rowIndex);
    }
}
