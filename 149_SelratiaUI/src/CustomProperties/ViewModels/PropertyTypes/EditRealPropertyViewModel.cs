/*
 * Binds a floating-point editor to a custom property stored as text, converting with the invariant
 * culture and exposing the type's numeric bounds.
 */
using Selratia.Domain.Attributes;
using Selratia.Domain.Search;
using System.Globalization;
using System;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    [ColibriUiOnly]
    public class EditRealPropertyViewModel : BasePropertyViewModel
    {
        public EditRealPropertyViewModel(SearchCustomProperty property)
            : base(property)
        {
        }

        public double? PropertyValue
        {
            // Unlike the integer editor, this getter never throws: "1.5" reads as 1.5, while null
            // or "abc" read as no value.
            get => double.TryParse(Property?.PropertyValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var val) ? val : null;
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
        /// Missing or unparseable bounds fall back to the full double range.
        /// </summary>
        public double MinValue => double.TryParse(Property?.Type?.MinValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : double.MinValue;
        public double MaxValue => double.TryParse(Property?.Type?.MaxValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : double.MaxValue;
    }
}
