/*
 * Carries the list of SortColumn entries for a changed sort selection, stored as given and exposed
 * through a get-only property.
 */
using Selratia.Domain.Constants;
using Selratia.Domain.Tuples;
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Events
{
    public class ColumnSortSelectionChangedEventArgs : EventArgs
    {
        public IList<SortColumn> SortColumns { get; }

        public ColumnSortSelectionChangedEventArgs(IList<SortColumn> sortColumns)
        {
            SortColumns = sortColumns;
        }
    }
}
