/*
 * Shows a custom property's stored text as a read-only integer, parsed with the invariant culture.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.Search;
using System;
using System.Globalization;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class ViewIntegerPropertyViewModel : BasePropertyViewModel
    {
        public ViewIntegerPropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
        }

        public int? PropertyValue
        {
            get
            {
                // Null and empty read as no value. "42" reads as 42, and any text that Int32.Parse
                // rejects makes the getter throw.
                if (Property?.PropertyValue == null)
                {
                    return null;
                }
                else if (Property.PropertyValue.Length == 0)
                {
                    return null;
                }
                else
                {
                    return Int32.Parse(Property.PropertyValue, CultureInfo.InvariantCulture);
                }
            }
        }
    }
}
