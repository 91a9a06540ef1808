/*
 * Edit view model for a date-only custom property. It stores the value as text in the fixed
 * dd.MM.yyyy format with the invariant culture and exposes it to the UI as a nullable DateTime
 * through Date.
 */
using System;
using System.Globalization;
using Selratia.Domain.Constants;
using Selratia.Domain.Search;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class EditDatePropertyViewModel : BasePropertyViewModel
    {
        public EditDatePropertyViewModel(SearchCustomProperty property) : base(property)
        {
        }

        private string ToInternalDateTimeString(DateTime value)
        {
            return value.ToString("dd.MM.yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns null for any text not in exactly that format, for example a value that also
        /// carries a time.
        /// </summary>
        private DateTime? ParseInternalDateTime(string propertyValue)
        {
            if (DateTime.TryParseExact(
                    propertyValue,
                    "dd.MM.yyyy", CultureInfo.InvariantCulture,
                    DateTimeStyles.AdjustToUniversal, out var parsedDateTime) == false)
            {
                return null;
            }
            return parsedDateTime;
        }

        /// <summary>
        /// Private, so the UI goes through Date; assigning null clears the stored text.
        /// </summary>
        private DateTime? PropertyValue
        {
            get
            {
                if (string.IsNullOrEmpty(Property?.PropertyValue))
                {
                    return null;
                }

                var propertyValue = Property.PropertyValue;
                return ParseInternalDateTime(propertyValue);
            }
            set
            {
                if (value == null)
                {
                    Property.PropertyValue = null;
                    return;
                }
                var propertyValue = this.ToInternalDateTimeString(value.Value);
                Property.PropertyValue = propertyValue;
            }
        }

        public DateTime? Date
        {
            get => PropertyValue;
            // A null date is ignored, so the value cannot be cleared through this setter; any time
            // part of the incoming value is dropped before storing.
            set
            {
                if(value == null)
                {
                    return;
                }

                if (PropertyValue == null)
                {
                    PropertyValue = DateTime.Today;
                }
                PropertyValue = value.Value.Date;
            }
        }
    }
}
