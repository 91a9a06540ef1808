/*
 * Binds an integer editor to a custom property stored as text, converting with the invariant
 * culture in both directions and reporting the type's bounds.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.Search;
using System;
using System.Globalization;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class EditIntegerPropertyViewModel : BasePropertyViewModel
    {
        public EditIntegerPropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
        }

        public int? PropertyValue
        {
            get
            {
                // Null and empty strings both read as no value. Otherwise "42" reads as 42, and
                // any text that Int32.Parse rejects makes the getter throw.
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
            set
            {
                if (value == null)
                {
                    Property.PropertyValue = null;
                }
                else
                {
                    Property.PropertyValue = value.Value.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>
        /// Bounds come from the type's MinValue and MaxValue strings and fall back to the full int
        /// range when missing or unparseable. For example, "-5" gives -5.0, exposed as a double.
        /// </summary>
        public double MinValue => int.TryParse(Property?.Type?.MinValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : int.MinValue;
        public double MaxValue => int.TryParse(Property?.Type?.MaxValue, NumberStyles.Integer, CultureInfo.InvariantCulture, out var result) ? result : int.MaxValue;
    }
}
