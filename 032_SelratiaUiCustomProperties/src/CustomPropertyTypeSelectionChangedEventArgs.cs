/*
 * Carries the newly focused custom property type to handlers of the selection-changed event.
 */
using Selratia.Biz.Interfaces;
using System;

namespace Selratia.Ui.CustomProperties 
{
    public class CustomPropertyTypeSelectionChangedEventArgs : EventArgs
    {
        public ICustomPropertyType CustomPropertiesType { get; set; }
    }
}
