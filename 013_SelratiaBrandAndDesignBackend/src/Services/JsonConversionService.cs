/*
 * Renders JSON token values as SQL literal text and wraps literals in type conversions chosen by
 * the target column type. FormatStringByTokenType turns one JToken into a literal. Strings,
 * booleans and dates are single-quoted, floats use invariant round-trip formats, nulls become
 * null, and the remaining types pass through ToString. SetSqlConversion takes such a literal s,
 * the column type name and the original token, and wraps or replaces the literal for varbinary,
 * datetime2 and datetime columns.
 */
using System;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Selratia.BrandAndDesign.Backend.Services;

public class JsonConversionService
{
    public string FormatStringByTokenType(JToken jToken)
    {
        switch (jToken.Type)
        {
            // These types are returned unquoted through ToString: integers as bare digits, objects
            // and arrays as JSON text.
            case JTokenType.Property:
            case JTokenType.None:
            case JTokenType.Constructor:
            case JTokenType.Undefined:
            case JTokenType.Raw:
            case JTokenType.Comment:
            case JTokenType.Integer:
            case JTokenType.Array:
            case JTokenType.Object:
            case JTokenType.Bytes:
            case JTokenType.Guid:
            case JTokenType.Uri:
            case JTokenType.TimeSpan:
                return jToken.ToString();
            // bool.ToString gives "True" or "False", so the result is 'True' or 'False'.
            case JTokenType.Boolean:
            {
                bool value;
                if (((JValue)jToken).Value is bool parsedValue)
                {
                    value = parsedValue;
                }
                else
                {
                    return "null";
                }

                return "'" + value.ToString() + "'";
            }
            case JTokenType.Float:
                return ConvertFloat(jToken);
            case JTokenType.Null:
                return "null";
            case JTokenType.Date:
            {
                DateTime value;
                if (((JValue)jToken).Value is DateTime parsedValue)
                {
                    value = parsedValue;
                }
                else
                {
                    return "null";
                }

                // The "o" format gives ISO 8601 text with seven fractional digits and any offset
                // or Z, independent of the current culture.
                return "'" + value.ToString("o", CultureInfo.InvariantCulture) + "'";
            }
            case JTokenType.String:
                // Single quotes are doubled for SQL, so it's becomes 'it''s'.
                return "'" + jToken.ToString().Replace("'", "''") + "'";
            default:
                // Reached only for token types not listed above.
                throw new ArgumentOutOfRangeException(nameof(JTokenType), jToken.Type,
                    "Unhandled token type");
        };
    }

    /// <summary>
    /// G17 for double and G9 for float give enough digits to round-trip the value, so 0.1 as a
    /// double becomes 0.10000000000000001. The invariant culture keeps '.' as the decimal
    /// separator.
    /// </summary>
    private static string ConvertFloat(JToken jToken)
    {
        string value;
        if (((JValue)jToken).Value is double doubleValue)
        {
            value = doubleValue.ToString("G17", CultureInfo.InvariantCulture);
        }
        else if (((JValue)jToken).Value is float floatValue)
        {
            value = floatValue.ToString("G9", CultureInfo.InvariantCulture);
        }
        else if (((JValue)jToken).Value is decimal decimalValue)
        {
            value = decimalValue.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            value = "null";
        }

        return value;
    }

    /// <summary>
    /// Checks run in this order because "datetime2" also contains "datetime"; testing datetime
    /// first would send datetime2 columns down the wrong branch. Matching is case-sensitive, and
    /// other column types return s unchanged.
    /// </summary>
    public string SetSqlConversion(string columnType, string s, JToken jToken)
    {
        if (columnType.Contains("varbinary"))
        {
            // Preserve length/format; avoids binary -> varchar conversion
            s = $"cast(N'' as xml).value('xs:base64Binary(\"{jToken.ToString().Replace("'", "''")}\")', 'varbinary(max)')";
        }
        else if (columnType.Contains("datetime2"))
        {
            // convert from json using style 126
            s = $"CONVERT(datetime2, {s}, 126)";
        }
        else if (columnType.Contains("datetime"))
        {
            // This branch ignores s and builds its own literal from the token, truncated to whole
            // seconds. A non-DateTime value produces CONVERT(datetime, null, 126).
            string value;
            if (((JValue)jToken).Value is DateTime parsedValue)
            {
                value = "'" + parsedValue.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) +
                        "'";
            }
            else
            {
                value = "null";
            }

            s = $"CONVERT(datetime, {value}, 126)";
        }

        return s;
    }
}
