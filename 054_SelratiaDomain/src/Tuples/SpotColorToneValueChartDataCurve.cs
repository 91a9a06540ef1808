/*
 * One named, coloured curve of SCTV data points for a single spot colour index; every value is
 * fixed at construction.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Tuples;

public class SpotColorToneValueChartDataCurve
{
    public SpotColorToneValueChartDataCurve(
        int spotColorIndex,
        string name,
        IReadOnlyCollection<SctvChartDataPoint> dataPoints,
        string htmlColor)
    {
        // A null point collection throws ArgumentNullException before any property is set; the
        // name and colour strings are not checked.
        ArgumentNullException.ThrowIfNull(dataPoints);
        SpotColorIndex = spotColorIndex;
        Name = name;
        DataPoints = dataPoints;
        HtmlColor = htmlColor;
    }

    public int SpotColorIndex { get; }

    public string Name { get; }

    public string HtmlColor { get; }
    
    public IReadOnlyCollection<SctvChartDataPoint> DataPoints { get; }
    
}
