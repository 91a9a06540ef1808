/*
 * Turns JSON token values into SQL literal text. FormatStringByTokenType renders one token by its
 * type. Strings, booleans and dates are wrapped in single quotes, numbers stay bare, and nulls
 * become the word null. SetSqlConversion then takes that text with the target column's type name
 * and wraps it for varbinary, datetime2 or datetime columns, leaving other types unchanged. String
 * text has its braces doubled as well as its quotes, which keeps the braces literal if the result
 * is later used as a composite format string.
 */
using System.Globalization;
using Newtonsoft.Json.Linq;

namespace Selratia.ColorHub.Services;

public class JsonConversionService
{
    public string FormatStringByTokenType(JToken jToken)
    {
        switch (jToken.Type)
        {
            case JTokenType.Array: // These shouldn't be present on delta - IGNORE
            case JTokenType.Bytes:
            case JTokenType.Comment:
            case JTokenType.Constructor:
            case JTokenType.Guid:
            case JTokenType.None:
            case JTokenType.Object:
            case JTokenType.Property:
            case JTokenType.Raw:
            case JTokenType.TimeSpan:
            case JTokenType.Undefined:
            case JTokenType.Uri:
                {
                    // These types come back as JToken.ToString() output, without quotes or
                    // escaping.
                    return jToken.ToString();
                }
            case JTokenType.Boolean:
                {
                    // A boolean token whose value is not a bool gives null; otherwise
                    // bool.ToString yields True or False, which is then quoted.
                    if (((JValue)jToken).Value is not bool b)
                    {
                        return "null";
                    }

                    return "'" + b + "'";
                }
            case JTokenType.Integer:
                {
                    return jToken.ToString();
                }
            case JTokenType.Float:
                {
                    return ConvertFloat(jToken);
                }
            case JTokenType.Null:
                {
                    return "null";
                }
            case JTokenType.Date:
                {
                    if (((JValue)jToken).Value is not DateTime d)
                    {
                        return "null";
                    }

                    // The round-trip "o" format keeps fractional seconds and uses the invariant
                    // culture, which matches the ISO 8601 style 126 that SetSqlConversion applies
                    // to datetime2.
                    return "'" + d.ToString("o", CultureInfo.InvariantCulture) + "'";
                }

            case JTokenType.String:
                {
                    // Example: it's {x} becomes 'it''s {{x}}'.
                    var s = jToken.ToString()
                        .Replace("'", @"''")
                        .Replace("{", "{{")
                        .Replace("}", "}}");
                    return "'" + s + "'";
                }
            default:
                throw new ArgumentOutOfRangeException(nameof(JTokenType), jToken.Type, "Unhandled token type");
        }
    }

    private static string ConvertFloat(JToken jToken)
    {
        // G17 for double and G9 for float print enough digits to round-trip, so 0.1 as a double
        // gives 0.10000000000000001. A value of any other type becomes null.
        var k = ((JValue)jToken).Value switch
        {
            double d => d.ToString("G17", CultureInfo.InvariantCulture),
            float f => f.ToString("G9", CultureInfo.InvariantCulture),
            decimal dec => dec.ToString(CultureInfo.InvariantCulture),
            _ => "null"
        };
        return k;
    }

    public string SetSqlConversion(string columnType, string s, JToken jToken)
    {
        // The checks match substrings, so their order matters: datetime2 is tested before
        // datetime, and datetimeoffset is excluded explicitly, which leaves s unchanged for it.
        if (columnType.Contains("varbinary"))
        {
            // The base64 text sits inside an XQuery string that is itself inside a SQL literal.
            // Double quotes are doubled for XQuery and single quotes for SQL, and SQL Server
            // decodes the text through the xs:base64Binary cast.
            var base64 = jToken.ToString()
                .Replace("\"", "\"\"")
                .Replace("'", "''")
                .Replace("{", "{{")
                .Replace("}", "}}");
            s = jToken.Type == JTokenType.Null
                ? "null"
                : $"cast(N'' as xml).value('xs:base64Binary(\"{base64}\")', 'varbinary(max)')";
        }
        else if (columnType.Contains("datetime2"))
        {
            // Style 126 is SQL Server's ISO 8601 style, applied to the text
            // FormatStringByTokenType already produced.
            s = "CONVERT(datetime2, " + s + ", 126)";
        }
        else if (columnType.Contains("datetime") && !columnType.Contains("datetimeoffset"))
        {
            // For datetime the value is formatted again without fractional seconds, and a
            // non-DateTime value gives CONVERT(datetime, null, 126).
            var structureString = ((JValue)jToken).Value switch
            {
                DateTime d =>
                    "'" + d.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'",
                _ =>
                    "null"
            };
            s = "CONVERT(datetime, " + structureString + ", 126)";
        }

        return s;
    }
}
