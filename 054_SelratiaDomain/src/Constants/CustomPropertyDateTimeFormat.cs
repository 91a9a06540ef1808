/*
 * Converts custom property dates, times and date-times to and from fixed text formats:
 * day.month.four-digit year and 24-hour hour:minute. The invariant culture is always used, so the
 * stored text does not depend on the machine's locale. Each Parse method accepts only its exact
 * format and returns null instead of throwing, and TryParse picks one of them from a property's
 * data type.
 */
using Selratia.CustomProperties.Abstractions.PublishedLanguage;
using System;
using System.Globalization;

namespace Selratia.Domain.Constants
{
  public static class CustomPropertyDateTimeFormat
  {
    public const string TimeFormat = "HH:mm";  
    public const string DateFormat = "dd.MM.yyyy";
    /// <summary>
    /// Date and time are joined by one space. No format has seconds, so formatting drops them and
    /// text with seconds fails to parse.
    /// </summary>
    public const string DateTimeFormat = DateFormat + " " + TimeFormat;

    /// <summary>
    /// Writes the value's clock fields as they are, with no time-zone conversion.
    /// </summary>
    public static string ToInternalDateTimeString(DateTime value)
    {
      return value.ToString(DateTimeFormat, CultureInfo.InvariantCulture);
    }

    public static DateTime? ParseInternalDateTime(string propertyValue)
    {
      // Only an exact match succeeds: "14:07" on its own, or a value with seconds, returns null.
      if(!DateTime.TryParseExact(propertyValue, DateTimeFormat, CultureInfo.InvariantCulture,
           DateTimeStyles.AdjustToUniversal, out var result))
        return null;
      return result;
    }

    public static string ToInternalDateString(DateOnly value)
    {
     return value.ToString(DateFormat, CultureInfo.InvariantCulture);
    }

    public static DateOnly? ParseInternalDate(string propertyValue)
    {
      if(!DateOnly.TryParseExact(propertyValue, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None,
           out var result))
        return null;
      return result;
    }

    public static string ToInternalTimeString(TimeOnly value)
    {
      return value.ToString(TimeFormat, CultureInfo.InvariantCulture);
    }

    public static TimeOnly? ParseInternalTime(string propertyValue)
    {
      if(!TimeOnly.TryParseExact(propertyValue, TimeFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
        return null;
      return result;
    }

    /// <summary>
    /// Returns a boxed DateOnly, TimeOnly or DateTime, or null for blank text, non-date data types
    /// and text that does not parse. Only types with IsDateTimeKind set reach the switch, and there
    /// an unlisted DataType throws ArgumentOutOfRangeException.
    /// </summary>
    public static object TryParse(string propertyValue, PropertyDataTypeEnhanced dataType)
    {
      if(string.IsNullOrWhiteSpace(propertyValue))
        return null;
      if(!dataType.IsDateTimeKind)
        return null;
      switch(dataType.DataType)
      {
        // Non-date types return null here as well, even when IsDateTimeKind is set for them.
        case PropertyDataType.STRING:
        case PropertyDataType.INTEGER:
        case PropertyDataType.REAL:
        case PropertyDataType.READONLY_STRING:
        case PropertyDataType.ENUM:
        case PropertyDataType.RADIO_ENUM:
        case PropertyDataType.BOOL:
        case PropertyDataType.URL:
        case PropertyDataType.File:
        case PropertyDataType.LookupEnum:
        case PropertyDataType.Text:
          return null;
        case PropertyDataType.DATE:
          return ParseInternalDate(propertyValue);
        case PropertyDataType.TIME:
          return ParseInternalTime(propertyValue);
        case PropertyDataType.DATETIME:
          return ParseInternalDateTime(propertyValue);
        default:
          throw new ArgumentOutOfRangeException(nameof(dataType.DataType), dataType.DataType, "Unknown date type");
      }
    }



  }
}
