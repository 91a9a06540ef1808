/*
 * Marks a change as persistent, so handlers can tell it apart from plain notifications by type.
 */
using System.ComponentModel;

namespace Selratia.Produce.Cq.Entities.Legacy
{
    public class ColorQualityPersistentPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public ColorQualityPersistentPropertyChangedEventArgs(string propertyName) : base(propertyName)
        {
        }
    }
}
