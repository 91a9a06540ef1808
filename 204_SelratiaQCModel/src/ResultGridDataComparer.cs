/*
 * Orders result grid rows by a configurable field and direction. The sort string is "field;order",
 * e.g. "DATE;Descending"; null or empty keeps Nr ascending, and any order other than "Ascending"
 * counts as descending. Rows with Sequence 0 go to one end, and lines of the same sequence are
 * ordered by their limit's Sequence. Other rows compare by the chosen field, with Sequence as the
 * tie-breaker.
 */
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;

namespace Selratia.QC.Model
{
    public class ResultGridDataComparer : IComparer<ResultGridData>
    {
        private const string Ascending = "Ascending";
        private const string Nr = "Nr";

        /// <summary>
        /// Changes how descending order is applied; see Compare.
        /// </summary>
        private readonly bool resultGridMode;
        private readonly string order = Ascending;
        private readonly string field = Nr;

        /// <summary>
        /// A non-empty string must contain ';', otherwise split[1] throws IndexOutOfRangeException.
        /// </summary>
        public ResultGridDataComparer(string sortOrder)
        {
            if (!string.IsNullOrEmpty(sortOrder))
            {
                var split = sortOrder.Split(';');
                field = split[0];
                order = split[1];
            }
        }

        public ResultGridDataComparer(string sortOrder, bool resultGridMode) : this(sortOrder)
        {
            this.resultGridMode = resultGridMode;
        }

        /// <inheritdoc />
        public int Compare(ResultGridData resultGridData1, ResultGridData resultGridData2)
        {
            int ret;

            // A row with Sequence 0 sorts first, except in grid mode with descending order, where
            // it sorts last.
            if (resultGridData1.Sequence == 0 && resultGridData2.Sequence != 0)
            {
                if (resultGridMode)
                {
                    if (order == Ascending)
                    {
                        ret = -1;
                    }
                    else
                    {
                        ret = 1;
                    }
                }
                else
                {
                    ret = -1;
                }
            }
            else if (resultGridData2.Sequence == 0 && resultGridData1.Sequence != 0)
            {
                if (resultGridMode)
                {
                    if (order == Ascending)
                    {
                        ret = 1;
                    }
                    else
                    {
                        ret = -1;
                    }
                }
                else
                {
                    ret = 1;
                }
            }
            else
            {
                var rgd1 = resultGridData1;
                var rgd2 = resultGridData2;
                // Outside grid mode, descending swaps the operands, which reverses the whole field
                // comparison. For example, sequences 3 and 5 by Nr then compare as 1, so 3 follows
                // 5. In grid mode there is no swap, so rows with different sequences compare
                // ascending here.
                if (order != Ascending && !resultGridMode)
                {
                    // Switch assignments
                    rgd1 = resultGridData2;
                    rgd2 = resultGridData1;
                }

                // Rows of the same result sequence, one per limit, are ordered by limit Sequence;
                // this is reversed only for descending order in grid mode.
                if (rgd1.Sequence == rgd2.Sequence)
                {
                    if (order != Ascending && resultGridMode)
                    {
                        ret = Comparer.Default.Compare(resultGridData2.ResultSequenceLine.Limit.Sequence,
                            resultGridData1.ResultSequenceLine.Limit.Sequence);
                    }
                    else
                    {
                        ret = Comparer.Default.Compare(resultGridData1.ResultSequenceLine.Limit.Sequence,
                            resultGridData2.ResultSequenceLine.Limit.Sequence);
                    }
                }
                else
                {
                    if (field == Nr)
                    {
                        ret = Comparer.Default.Compare(rgd1.Sequence, rgd2.Sequence);
                    }
                    else if (field == "DATE")
                    {
                        ret = Comparer.Default.Compare(rgd1.Date, rgd2.Date);
                    }
                    else
                    {
                        var rgd1Col = rgd1.GetAttributeValue(field);
                        var rgd2Col = rgd2.GetAttributeValue(field);
                        // Non-numeric attributes fall back to comparing their text.
                        if (double.IsNaN(rgd1Col) || double.IsNaN(rgd2Col))
                        {
                            ret = Comparer.Default.Compare(rgd1.GetText(field), rgd2.GetText(field));
                        }
                        else
                        {
                            ret = Comparer.Default.Compare(rgd1Col, rgd2Col);
                        }
                    }

                    // Equal field values fall back to Sequence order.
                    if (ret == 0)
                    {
                        ret = Comparer.Default.Compare(rgd1.Sequence, rgd2.Sequence);
                    }
                }
            }

            return ret;
        }
    }
}
