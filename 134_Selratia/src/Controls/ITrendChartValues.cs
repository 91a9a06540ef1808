using System.Drawing;

namespace Selratia.Controls
{
    /// <summary>
    /// One series of a trend chart: its label, and the samples' labels, values and colours as
    /// parallel arrays, with the limits the values are drawn against.
    /// </summary>
    public interface ITrendChartValues
    {
        string Label { get; }

        string[] SampleLabel { get; }

        double[] Value { get; }

        Color[] Color { get; }

        double MinLimitValue { get; }

        double MaxLimitValue { get; }
    }
}
