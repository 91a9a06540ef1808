/*
 * Assigns print chart cells so that no two added positions share a cell, using a row-major linear
 * index. Each incoming position is flattened to column plus row times the column count. If that
 * index is already taken, the item moves to one past the highest taken index. The index is then
 * turned back into a column and row. Taken indices stay in the dictionary for the positioner's
 * lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Selratia.Framework.Architecture;

namespace Selratia.Domain.DbEntities.ColorQualityAggregate;

public class ColorQualityPrintPatchChartPositioner
{
    private readonly Dictionary<int, ColorQualityPrintChartPosition>
        coordinates = new Dictionary<int, ColorQualityPrintChartPosition>();

    private readonly int numberOfColumns;
    public ColorQualityPrintPatchChartPositioner(int numberOfColumns)
    {
        if (numberOfColumns < 1) throw new ArgumentException("numberOfColumns must be > 0");
        this.numberOfColumns = numberOfColumns;
    }

    public void AddItems(IEnumerable<ColorQualityPrintChartPosition> colorQualityChartPositions)
    {
        foreach (ColorQualityPrintChartPosition item in colorQualityChartPositions) AddItem(item);
    }

    public ColorQualityPrintChartPosition AddItem(ColorQualityPrintChartPosition colorQualityChartPosition)
    {
        Check.ArgumentNullCheck(colorQualityChartPosition, nameof(colorQualityChartPosition), nameof(AddItem));
        int oneDimCount = Calculate1dCount(colorQualityChartPosition);

        // Collision example with 4 columns: adding (1,0) twice gives index 1 both times, so the
        // second item lands at index 2, which is (2,0).
        if (coordinates.ContainsKey(oneDimCount)) oneDimCount = coordinates.Keys.Max() + 1;

        ColorQualityPrintChartPosition position = CalculatePosition(oneDimCount);
        coordinates.Add(oneDimCount, position);
        return position;
    }

    private int Calculate1dCount(ColorQualityPrintChartPosition colorQualityChartPosition)
    {
        // An X at or past the column count spills into later rows: with 4 columns, (5,0) gives
        // index 5, which comes back as (1,1).
        return colorQualityChartPosition.XCoord + colorQualityChartPosition.YCoord * numberOfColumns;
    }

    private ColorQualityPrintChartPosition CalculatePosition(int oneDimCount)
    {
        int x = oneDimCount % numberOfColumns;
        int y = oneDimCount / numberOfColumns;
        ColorQualityPrintChartPosition position = new ColorQualityPrintChartPosition(x, y);
        return position;
    }
}
