/*
 * Defines the sample shape that a CIELab chart widget plots and the observable collection that
 * holds those samples.
 */
using Selratia.Framework.Collections;

namespace Selratia.Domain.Interfaces.Ui.Widgets;

public enum ChartSampleClassification
{
    Target = 0,
    Physical = 1,
    Predicted = 2
}

/// <summary>Used for multiple spots tinted samples in job qualities as well</summary>
public interface IChartSample
{
    System.Guid Oid { get; }
    /// <summary>
    /// Maps each name to a double array; the dictionary itself is mutable even though the property
    /// is get-only.
    /// </summary>
    System.Collections.Generic.Dictionary<string, double[]> Coordinates { get; }
    string Name { get; }
    int PassedIndex { get; }
    ChartSampleClassification Classification { get; }
}

public interface IAbstractCieLabChartWidget
{
    ImprovedObservableCollection<IChartSample> Samples { get; }
}
