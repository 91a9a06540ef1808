/*
 * Reads a geometry from free text by case-sensitive substring: "d/8" is checked before "45/0".
 * Blank or unmatched text yields null.
 */
using Selratia.Spectrometer.Abstractions.Constants;

namespace Selratia.Services.ImportExport.Qtx;

public static class QtxMeasDllConditionExtractor
{
    public static void Extract(string? text, out GeometryType? geometryType)
    {
        geometryType = null;

        if (string.IsNullOrWhiteSpace(text))
        {
            return;
        }

        geometryType = TryGetGeometry(text);
    }

    private static GeometryType? TryGetGeometry(string text)
    {
        if (text.Contains("d/8"))
        {
            return GeometryType.GEOMETRY_D8;
        }
        if (text.Contains("45/0"))
        {
            return GeometryType.GEOMETRY_45_0;
        }

        return null;
    }
}
