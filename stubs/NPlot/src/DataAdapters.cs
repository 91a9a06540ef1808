// NPlot stand-in: reading the values of a plot's data (arrays, lists, or a column of a table).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace NPlot
{
    /// <summary>
    /// The values a plot's data stands for: the data itself when it is a list or array, or, when
    /// it is a column name, that column of the data source (a DataTable, DataView or DataSet with
    /// dataMember naming the table).
    /// </summary>
    internal static class DataValues
    {
        internal static IList Items(object dataSource, string dataMember, object data)
        {
            if (data is string column && dataSource != null)
            {
                DataTable table = dataSource as DataTable
                    ?? (dataSource as DataView)?.Table
                    ?? (dataSource is DataSet set && !string.IsNullOrEmpty(dataMember) ? set.Tables[dataMember] : null);
                if (table != null)
                {
                    var values = new List<object>();
                    IEnumerable rows = dataSource is DataView view ? (IEnumerable)view : table.Rows;
                    foreach (object row in rows)
                    {
                        values.Add(row is DataRowView rowView ? rowView[column] : ((DataRow)row)[column]);
                    }

                    return values;
                }
            }

            if (data is IList list)
            {
                return list;
            }

            if (data is IEnumerable enumerable && !(data is string))
            {
                var values = new List<object>();
                foreach (object value in enumerable)
                {
                    values.Add(value);
                }

                return values;
            }

            return null;
        }

        internal static double ToDouble(object value)
        {
            if (value == null || value is DBNull)
            {
                return double.NaN;
            }

            if (value is DateTime time)
            {
                return time.Ticks;
            }

            return Convert.ToDouble(value);
        }
    }

    /// <summary>
    /// The points of a plot: ordinate i against abscissa i; without abscissa data the abscissa
    /// is the index.
    /// </summary>
    public class SequenceAdapter
    {
        private readonly IList ordinates;
        private readonly IList abscissas;

        public SequenceAdapter(object dataSource, string dataMember, object ordinateData, object abscissaData)
        {
            ordinates = DataValues.Items(dataSource, dataMember, ordinateData) ?? new object[0];
            abscissas = DataValues.Items(dataSource, dataMember, abscissaData);
        }

        public int Count => abscissas == null ? ordinates.Count : Math.Min(ordinates.Count, abscissas.Count);

        public PointD this[int i] => new PointD(abscissas == null ? i : DataValues.ToDouble(abscissas[i]), DataValues.ToDouble(ordinates[i]));

        /// <summary>An axis from the smallest to the largest abscissa (NaN left out).</summary>
        public Axis SuggestXAxis()
        {
            return Range(p => p.X);
        }

        /// <summary>An axis from the smallest to the largest ordinate (NaN left out).</summary>
        public Axis SuggestYAxis()
        {
            return Range(p => p.Y);
        }

        private Axis Range(Func<PointD, double> value)
        {
            double min = double.NaN;
            double max = double.NaN;
            for (int i = 0; i < Count; i++)
            {
                double v = value(this[i]);
                if (double.IsNaN(v))
                {
                    continue;
                }

                min = double.IsNaN(min) ? v : Math.Min(min, v);
                max = double.IsNaN(max) ? v : Math.Max(max, v);
            }

            return new LinearAxis(min, max);
        }
    }

    /// <summary>The texts of a labelled plot, one for each point.</summary>
    public class TextDataAdapter
    {
        private readonly IList texts;

        public TextDataAdapter(object dataSource, string dataMember, object textData)
        {
            texts = DataValues.Items(dataSource, dataMember, textData) ?? new object[0];
        }

        public int Count => texts.Count;

        public string this[int i] => texts[i]?.ToString();
    }
}
