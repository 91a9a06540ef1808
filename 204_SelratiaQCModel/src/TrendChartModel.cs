/*
 * Turns result grid rows into trend chart series, one per trend attribute configured in the QC
 * display data. Each series gets the rows' "Nr" texts as sample labels, the values from
 * GetAttributeValue, a point color per row, and zero min and max limit values. Limit is taken from
 * the first row. With no trend attributes, or when the parameterless constructor is used, the list
 * stays empty.
 */
using System.Runtime.CompilerServices;

using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Selratia.Biz.Interfaces;
using Selratia.Controls;
using Selratia.Domain.Constants;

namespace Selratia.QC.Model
{
    public class TrendChartModel : ITrendChartModel
    {
        /// <summary>
        /// Series in trend-attribute order; AttributeCount and TrendChartModelList expose this same
        /// list.
        /// </summary>
        private readonly IList<ITrendChartValues> trendValue;
        private readonly ILimit limit;

        public TrendChartModel()
        {
            this.trendValue = new System.Collections.Generic.List<ITrendChartValues>();
        }

        /// <summary>
        /// Reads the paged grid rows for the result's OID and delegates to the row-list
        /// constructor.
        /// </summary>
        public TrendChartModel(QcData qcData, IResult result)
            : this(qcData, qcData.GetPagedResultGridData(result.OID))
        {

        }

        public TrendChartModel(QcData qcData, IList<ResultGridData> data)
            : this()
        {
            var trendAttributes = qcData.QcDisplayData.TrendAttributes;

            if (trendAttributes.Count <= 0)
            {
                return;
            }

            this.ClearStandarMeasurementList();

            var columnTexts = new List<string>();
            foreach (var attributepFieldName in trendAttributes)
            {
                columnTexts.Add(QcDisplayData.GetCaption(attributepFieldName));
            }
            // Parallel arrays indexed by trend attribute. Each list gets one entry per row, so
            // every series has the same length as sampleLabel.
            var measurement = new List<double>[trendAttributes.Count];
            var sampleLabel = new List<string>();
            var color = new List<Color>[trendAttributes.Count];

            for (var i = 0; i < measurement.Length; i++)
            {
                measurement[i] = new List<double>();
                color[i] = new List<Color>();
            }

            // Only the first row's limit is kept; empty data leaves Limit null.
            foreach (var line1 in data)
            {
                this.limit = line1.ResultSequenceLine.Limit;
                break;
            }

            foreach (var line in data)
            {
                sampleLabel.Add(line.GetText("Nr"));

                for (var i = 0; i < trendAttributes.Count; i++)
                {
                    var value = line.GetAttributeValue(trendAttributes[i]);
                    measurement[i].Add(value);

                    // A point takes the row's status color when the status is set, non-zero and
                    // not PASSED; other points are dark gray.
                    var lineStatus = line.ResultSequenceLine.GetPassed();
                    if (lineStatus != null && !lineStatus.Code.Equals(0) && lineStatus != Passed.PASSED)
                    {
                        color[i].Add(System.Drawing.Color.FromArgb(lineStatus.Color.A, lineStatus.Color.R, lineStatus.Color.G, lineStatus.Color.B));
                    }
                    else
                    {
                        color[i].Add(Color.DarkGray);
                    }
                }
            }

            for (var i = 0; i < trendAttributes.Count; i++)
            {
                this.AddStandardMeasurement(columnTexts[i], sampleLabel.ToArray(), measurement[i].ToArray(),
                    color[i].ToArray(), 0.0, 0.0);
            }
        }

        public void AddStandardMeasurement(string label, string[] sampleLabel, double[] value, Color[] color, double minLimitValue, double maxLimitValue)
        {
            var trendValue = new TrendChartValues(label, sampleLabel, value, color, minLimitValue, maxLimitValue);
            this.trendValue.Add(trendValue);
        }

        public void ClearStandarMeasurementList()
        {
            this.trendValue.Clear();
        }

        public override int AttributeCount => this.trendValue.Count;

        public override IList<ITrendChartValues> TrendChartModelList => this.trendValue;

        public override ILimit Limit
        {
            get { return this.limit; }
        }
    }
}
