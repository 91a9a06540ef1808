/*
 * Grid row for the standard's measurement lines, built through the ResultGridData constructors. It
 * reports itself as its own associated standard, and IsStandardGridData detects it.
 */
using Selratia.BusinessObject;

namespace Selratia.QC.Model
{
    public class StandardGridData : ResultGridData
    {
        public StandardGridData(ResultSequenceStandardLine standardLine, string precision,
            System.Collections.Generic.IDictionary<string, int> precisions)
            : base(standardLine, precision, precisions)
        {
        }

        public StandardGridData(System.Collections.Generic.List<ResultSequenceLine> standardLines, string precision,
            System.Collections.Generic.IDictionary<string, int> precisions)
            : base(standardLines, precision, precisions)
        {
        }

        /// <summary>
        /// Only the getter is overridden, so assignments reach the base setter but don't change
        /// what this returns.
        /// </summary>
        public override StandardGridData AssociatedStandardGridData
        {
            get => this;
        }
    }
}
