/*
 * Holds one trend chart series: a caption, parallel arrays of sample labels, values and point
 * colors, and min and max limit values. The arrays are stored as given, not copied, so later
 * changes by the caller show through the getters.
 */
using System.Runtime.CompilerServices;
using Selratia.Controls;
using System.Drawing;

namespace Selratia.QC.Model
{
    public class TrendChartValues : ITrendChartValues
    {
        private readonly string label;
        private readonly string[] sampleLabel;
        private readonly double[] value;
        private readonly double minLimitValue;
        private readonly double maxLimitValue;
        private readonly Color[] color;

        public TrendChartValues(string label, string[] sampleLabel, double[] value, Color[] color, double minLimitValue, double maxLimitValue)
        {
            this.label = label;
            this.value = value;
            this.sampleLabel = sampleLabel;
            this.minLimitValue = minLimitValue;
            this.maxLimitValue = maxLimitValue;
            this.color = color;
        }

        public string Label => this.label;

        public string[] SampleLabel => this.sampleLabel;

        public double[] Value => this.value;

        public Color[] Color => this.color;

        public double MinLimitValue => this.minLimitValue;

        public double MaxLimitValue => this.maxLimitValue;
    }
}
