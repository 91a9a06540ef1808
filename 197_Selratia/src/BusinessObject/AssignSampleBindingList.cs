/*
 * Lets callers raise ListChanged notifications on demand for a grid bound to AssignSample rows,
 * either for one row found by its index or as a reset of the whole list.
 */
using System.ComponentModel;

namespace Selratia.BusinessObject
{
    public class AssignSampleBindingList : BindingList<AssignSample>
    {
        public void FireChangeEvent(AssignSample assignSample)
        {
            // IndexOf gives -1 for a row not in the list, and the ItemChanged notification is then
            // raised with that -1 index.
            int index = IndexOf(assignSample);
            var arg = new ListChangedEventArgs(ListChangedType.ItemChanged, index);
            OnListChanged(arg);

        }

        public void FireAddedEvent(AssignSample assignSample)
        {
            // no methods available to fire this event
        }

        public void FireAllChangedEvent()
        {
            // A Reset notification makes bound views reload every row, so the 0 index points at no
            // particular row.
            var arg = new ListChangedEventArgs(ListChangedType.Reset, 0);
            OnListChanged(arg);

        }
    }

}
