/*
 * Edit view model for a combined date-and-time custom property, exposing the stored value to the
 * UI as separate Date and Time fields. Both fields read and write the nullable PropertyValue,
 * which converts to and from the stored text through CustomPropertyDateTimeFormat. Editing the
 * date keeps the current time of day, and editing the time keeps the current date. Times are cut
 * to hours and minutes through the HH:mm format.
 */
using System;
using System.Globalization;
using Selratia.Domain.Constants;
using Selratia.Domain.Search;
using ObriLin.Core.Serialization;

namespace Selratia.Ui.CustomProperties.ViewModels.PropertyTypes
{
    public class EditDateTimePropertyViewModel : BasePropertyViewModel
    { 
        /// <summary>
        /// Instance accessors for the format constants, so the UI can bind to them.
        /// </summary>
        public string DateFormat => ConstDateFormat;
        public string TimeFormat => ConstTimeFormat;

        public const string ConstDateFormat = "dd.MM.yyyy";

        /// <summary>
        /// Static and built once from both constants; the combined text is passed through
        /// MakeDateTimeFormatAngularCompatible.
        /// </summary>
        public static readonly string DateTimeFormat =
            ColibriViewModel.MakeDateTimeFormatAngularCompatible($"{ConstDateFormat} {ConstTimeFormat}");
        public const string ConstTimeFormat = "HH:mm";

        public EditDateTimePropertyViewModel(SearchCustomProperty property) : base(property)
        {
        }

        /// <summary>
        /// Empty or missing text reads as null; assigning null clears the stored text.
        /// </summary>
        public DateTime? PropertyValue
        {
            get
            {
                if (string.IsNullOrEmpty(Property?.PropertyValue))
                {
                    return null;
                }
                return CustomPropertyDateTimeFormat.ParseInternalDateTime(Property.PropertyValue);
            }
            set
            {
                if (value == null)
                { 
                    Property.PropertyValue = null;
                    return;
                }
                var propertyValue = CustomPropertyDateTimeFormat.ToInternalDateTimeString(value.Value);
                Property.PropertyValue = propertyValue;
            }
        }

        [RamphastosWatchOnClient]
      
        public DateTime? Date 
        { 
            get
            {
                return PropertyValue;
            }

            // A null date is ignored. Otherwise the date part of value is combined with the
            // current time of day, which is midnight when there was no value yet.
            set
            {
                if (value == null)
                {
                    return;
                }

                if (PropertyValue == null)
                {
                    PropertyValue = DateTime.Today;
                }

                TimeSpan timeOfDay;
                {
                    var cleanedTime = PropertyValue.Value;
                    // Round-tripping through HH:mm drops seconds and fractions, so a stored time
                    // of 14:37:52 keeps only 14:37 on the new date.
                    cleanedTime = DateTime.ParseExact(cleanedTime.ToString(TimeFormat, CultureInfo.InvariantCulture), TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
                    timeOfDay = cleanedTime.TimeOfDay;
                    var date = value.Value;
                    PropertyValue = date.Date + timeOfDay;
                }
            }
        }

        [RamphastosWatchOnClient]

        public string Time
        {
            get
            {
                if (PropertyValue == null)
                {
                    return null;
                }

                // Formats with the current culture, while the setter's cleaning steps use the
                // invariant culture.
                var value = PropertyValue.Value.ToString(TimeFormat);

                return value;
            }

            set
            {
                var currentValue = string.Empty;
                if (PropertyValue != null)
                {
                    currentValue = PropertyValue.Value.ToString(TimeFormat);
                }

                // Clearing the time keeps the date and sets the time to midnight; with no value
                // there is nothing to reset.
                if (string.IsNullOrEmpty(value))
                {
                    if (PropertyValue != null)
                    {
                        // Reset time when time value is cleared, so there is not used a time value from the popup-date
                        PropertyValue = PropertyValue.Value.Date;
                    }
                }
                else
                {
                    // Input is parsed with the current culture's rules; text that does not parse
                    // leaves the value unchanged.
                    if (DateTime.TryParse(value, out var date))
                    {
                        if (PropertyValue == null)
                        {
                            //We use Today as the Date if there is no previous value
                            var cleanedTime = date.ToString(TimeFormat, CultureInfo.InvariantCulture);
                            // DateTime.ParseExact with a format that has no date part fills in the
                            // current date.
                            PropertyValue =
                                DateTime.ParseExact(
                                    cleanedTime,
                                    TimeFormat,
                                    CultureInfo.InvariantCulture,
                                    DateTimeStyles.AdjustToUniversal);
                        }
                        else
                        {
                            var cleanedTime = date.ToString(TimeFormat, CultureInfo.InvariantCulture);
                            var timeOfDay =
                                DateTime.ParseExact(
                                    cleanedTime,
                                    TimeFormat,
                                    CultureInfo.InvariantCulture,
                                    DateTimeStyles.AdjustToUniversal)
                                .TimeOfDay;
                            // Keeps the stored date and replaces only the time; input 9:05 on a
                            // value at 18:30 gives 09:05 on the same day.
                            PropertyValue = PropertyValue.Value.Date + timeOfDay;
                        }
                    }
                }

                var newValue = string.Empty;
                if (PropertyValue != null)
                {
                    newValue = PropertyValue.Value.ToString(TimeFormat);
                }

                // currentValue is a local, so nothing is kept here; SetValue receives the time
                // text from before and after the edit to compare.
                SetValue(ref currentValue, newValue);
            }
        }
    }
}
