/*
 * Carries the oids of the selected items. The setter is private, so only the constructor assigns
 * the list.
 */
using System;
using System.Collections.Generic;

namespace Selratia.Domain.Events 
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IList<Guid> selectedItemdOids)
        {
            SelectedItemdOids = selectedItemdOids;
        }
        public IList<Guid> SelectedItemdOids { get; private set; }
    }
}
