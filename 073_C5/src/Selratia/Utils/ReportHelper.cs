/*
 * Helpers for report output. They build a Font from a font row, falling back to Arial 10 Regular
 * for any missing part, and describe a font row as a short text. They also read a width attribute
 * from image markup in text and turn a free-text name into a report name made only of letters,
 * digits and underscores.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using Selratia.Biz.Datasets;

namespace Selratia.Utils;

public static class ReportHelper
{
    public static Font CreateFont(ReportDS.FontRow fontRow)
    {
        // These defaults apply to a null row and to each column that is null in the row.
        string familyName = "Arial";
        float size = 10F;
        FontStyle fontStyle= FontStyle.Regular;
        if (fontRow != null)
        {
            if (!fontRow.IsFamilyNameNull())
            {
                familyName = fontRow.FamilyName;
            }
            if (!fontRow.IsSizeNull())
            {
                size= (float) fontRow.Size;
            }
            if (!fontRow.IsStyleNull())
            {
                // Only one style is applied, never a combination; any text other than these five
                // names keeps the Regular default.
                switch (fontRow.Style)
                {
                    case "Bold":
                        fontStyle = FontStyle.Bold;
                        break;
                    case "Italic":
                        fontStyle = FontStyle.Italic;
                        break;
                    case "Regular":
                        fontStyle = FontStyle.Regular;
                        break;
                    case "Strikeout":
                        fontStyle = FontStyle.Strikeout;
                        break;
                    case "Underline":
                        fontStyle = FontStyle.Underline;
                        break;
                }
            }
        }
        return new Font(familyName, size, fontStyle);
    }

    /// <summary>
    /// Joins only the parts that are present, e.g. a row with family "Arial" and size 12 but no
    /// style gives "Name: Arial, Size: 12"; a null row gives an empty string.
    /// </summary>
    public static string GetFontSummary(ReportDS.FontRow row)
    {
        string fontSummary = string.Empty;
        if (row != null)
        {
            if (!row.IsFamilyNameNull())
            {
                fontSummary += "Name: " + row.FamilyName;
            }
            if (!row.IsSizeNull())
            {
                if (fontSummary != string.Empty)
                {
                    fontSummary += ", ";
                }
                fontSummary += "Size: " + row.Size;
            }
            if (!row.IsStyleNull())
            {
                if (fontSummary != string.Empty)
                {
                    fontSummary += ", ";
                }
                fontSummary += "Style: " + row.Style;
            }
        }
        return fontSummary;
    }

    /// <summary>
    /// For text containing &lt;image and width="120.5" this returns 120.5, parsed with the
    /// invariant culture so the decimal point is always '.'; text without an image, or one whose
    /// width cannot be parsed, gives zero.
    /// </summary>
    public static decimal GetWidthFromText(string text)
    {
        if (text.Contains("<image"))
        {
            try
            {
                // Searches for the first width=" anywhere in the text, not only inside the image
                // tag.
                int startIndex = text.IndexOf("width=\"") + "width=\"".Length;
                int endIndex = text.IndexOf("\"", startIndex);
                return decimal.Parse(text.Substring(startIndex, endIndex-startIndex), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // this was only an attempt to get the width, continue the method
            }
        }
        return decimal.Zero;
    }

    /// <summary>
    /// For example "Q3 Sales-Report!" becomes "Q3_SalesReport": spaces turn into underscores, then
    /// every other character outside a-z, A-Z, 0-9 and _ is dropped.
    /// </summary>
    public static string GetReportName(string name)
    {
        string reportName = name.Replace(' ', '_');
        reportName = Regex.Replace(reportName, "[^a-zA-Z0-9_]", string.Empty);
        // A name with no usable characters falls back to "Report", so the result is never empty.
        if (reportName.Length == 0)
        {
            reportName = "Report";
        }
        return reportName;
    }
}
