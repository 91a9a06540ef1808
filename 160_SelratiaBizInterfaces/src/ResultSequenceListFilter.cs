/*
 * Declares a delegate that maps a list of result sequences to another list, for use as a filter.
 */
using System.Collections.Generic;

namespace Selratia.Biz.Interfaces
{
    public delegate IList<IResultSequence> ResultSequenceListFilter(IList<IResultSequence> list);
}
