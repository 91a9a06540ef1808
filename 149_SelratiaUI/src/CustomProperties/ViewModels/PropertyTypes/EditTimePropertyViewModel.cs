/*
 * Binds a time editor and stores times as 24-hour "HH:mm" text.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.Search;
using System;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class EditTimePropertyViewModel : BasePropertyViewModel
    {
        public EditTimePropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
        }

        public string PropertyValue
        {
            get => Property?.PropertyValue;

            set
            {
                var oldValue = Property.PropertyValue;

                // Blank input clears the value. Input that DateTime.TryParse accepts under the
                // current culture is normalized, so "14:05:30" becomes "14:05". Anything else
                // leaves the stored value unchanged.
                if (string.IsNullOrWhiteSpace(value))
                {
                    Property.PropertyValue = null;
                }
                else if (DateTime.TryParse(value, out var result))
                {
                    Property.PropertyValue = result.ToString("HH:mm", System.Globalization.CultureInfo.InvariantCulture);
                }

                // The property has no backing field, so a local copy of the old value lets
                // SetValue compare before and after under the PropertyValue name.
                SetValue(ref oldValue, Property.PropertyValue, nameof(PropertyValue));
            }
        }
    }
}
