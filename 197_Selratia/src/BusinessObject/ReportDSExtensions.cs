using System;
using System.Drawing;
using Selratia.Biz.Datasets;

namespace Selratia.BusinessObject;

/// <summary>
/// Operations the reports run on a ReportDS.
/// </summary>
public static class ReportDSExtensions
{
    /// <summary>
    /// The font a font row describes: its family, its size in points and its style, stored as the
    /// FontStyle name the font configuration offers ("Regular", "Bold", ...).
    /// </summary>
    public static Font CreateFont(this ReportDS.FontRow fontRow)
    {
        var style = (FontStyle)Enum.Parse(typeof(FontStyle), fontRow.Style);
        return new Font(fontRow.FamilyName, (float)fontRow.Size, style);
    }
}
