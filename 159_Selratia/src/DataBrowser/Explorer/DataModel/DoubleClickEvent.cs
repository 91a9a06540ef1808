/*
 * Holds the object that was double-clicked in a detail grid, so that OnDoubleClick handlers can
 * get it back through GetItem.
 */
using Selratia.DataBrowser.Explorer.Interfaces;

namespace Selratia.DataBrowser.Explorer.DataModel
{
    /// <summary>
    /// Implementation of IDoubleClickEvent.
    /// </summary>
    public class DoubleClickEvent : IDoubleClickEvent
    {
        private object item;

        public DoubleClickEvent(object item)
        {
            this.item = item;
        }

        public object GetItem()
        {
            return this.item;
        }
    }
}
