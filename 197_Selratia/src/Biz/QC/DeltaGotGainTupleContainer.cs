/*
 * Holds delta dot gain tuples keyed by an integer breakdown number.
 */
using System.Collections.Generic;

namespace Selratia.Biz.QC
{
    public class DeltaGotGainTupleContainer 
    {
        private Dictionary<int, DeltaDotGainTuple> tuplesPerBreakdown;

        public Dictionary<int, DeltaDotGainTuple> TuplesPerBreakdown
        {
            // The dictionary is created on first access, so callers never see null.
            get { return this.tuplesPerBreakdown ?? (this.tuplesPerBreakdown = new Dictionary<int, DeltaDotGainTuple>()); }
        }
    }
}
